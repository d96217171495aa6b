using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpNsap.
	/// </summary>
	internal class SnmpNsap : SnmpBase
	{
		/// <summary>
		/// The storage for nsap.
		/// </summary>
		private string mnsap;
		/// <summary>
		/// Intializes a new instance of the SnmpNsap class.
		/// </summary>
		public SnmpNsap() 
		{
			mnsap = "";
		}
		/// <summary>
		/// Intializes a new instance of the SnmpNsap class that contains nsap.
		/// <param name="nsap"></param>
		/// </summary>
		public SnmpNsap(string nsap) 
		{
			mnsap = nsap;
		}
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public override void AnalyseBuffer(ref byte[] buffer)
		{
			if (buffer[0]!=(byte)EnumBERTag.sb_nsap)
				throw new System.ApplicationException("The Snmp NSAP Error.");
			SnmpOctetString sos_temp =  new SnmpOctetString();
			buffer[0]=(byte)EnumBERTag.sb_octetstring;
			sos_temp.AnalyseBuffer(ref buffer);
			mnsap=sos_temp.Data;
		}

		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public override byte[]  ToByteArray()
		{
			SnmpOctetString sos_temp = new SnmpOctetString(mnsap);
			byte[] buffer=sos_temp.ToByteArray();
			buffer[0] = (byte)EnumBERTag.sb_nsap;//0x45
			return buffer;
		}

		/// <summary>
		/// Gets the nsap that contains in this class.
		/// </summary>
		public string Data
		{
			get
			{
				return mnsap;
			}
		}
	}
}
