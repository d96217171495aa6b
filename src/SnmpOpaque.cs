using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpOpaque.
	/// </summary>
	internal class SnmpOpaque : SnmpBase
	{
		/// <summary>
		/// The storage for opaque.
		/// </summary>
		private string mopaque;
		/// <summary>
		/// Intializes a new instance of the SnmpOpaque class.
		/// </summary>
		public SnmpOpaque() 
		{
			mopaque = "";
		}
		/// <summary>
		/// Intializes a new instance of the SnmpOpaque class that contains the opaque.
		/// </summary>
		/// <param name="opaque"></param>
		public SnmpOpaque(string opaque) 
		{
			mopaque = opaque;
		}
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public override void AnalyseBuffer(ref byte[] buffer)
		{
			if(buffer[0] != (byte)EnumBERTag.sb_opaque)
				throw new System.ApplicationException("Snmp Opaque Error.");
			SnmpOctetString sos_temp = new SnmpOctetString();
			buffer[0]=(byte)EnumBERTag.sb_octetstring;
			sos_temp.AnalyseBuffer(ref buffer);
			// Latin-1 maps each byte to one char and back, so binary content survives.
			mopaque=System.Text.Encoding.GetEncoding(28591).GetString(sos_temp.VArray);
		}

		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public override byte[] ToByteArray()
		{
			SnmpOctetString sos_temp = new SnmpOctetString(System.Text.Encoding.GetEncoding(28591).GetBytes(mopaque));
			byte[] buffer = sos_temp.ToByteArray();
			buffer[0] = (byte)EnumBERTag.sb_opaque;
			return buffer;
		}
		/// <summary>
		/// Gets the opaque that contains in this class.
		/// </summary>
		public string Data
		{
			get
			{
				return mopaque;
			}
		}
	}
}
