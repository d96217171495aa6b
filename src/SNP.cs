using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SNP.
	/// </summary>
	internal class SNP : SB
	{
		/// <summary>
		/// The storage for nsap.
		/// </summary>
		private string mnsap;
		/// <summary>
		/// Intializes a new instance of the SNP class.
		/// </summary>
		public SNP() 
		{
			mnsap = "";
		}
		/// <summary>
		/// Intializes a new instance of the SNP class that contains nsap.
		/// <param name="nsap"></param>
		/// </summary>
		public SNP(string nsap) 
		{
			mnsap = "";		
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
			SOS sos_temp =  new SOS();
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
			SOS sos_temp = new SOS(mnsap);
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
