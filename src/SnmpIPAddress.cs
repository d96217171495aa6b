using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpIPAddress.
	/// </summary>
	internal class SnmpIPAddress : SnmpBase
	{
		/// <summary>
		/// The storage for ip address.
		/// </summary>
		private string mipaddress;
		/// <summary>
		/// Intializes a new instance of the SnmpIPAddress class.
		/// </summary>
		public SnmpIPAddress() 
		{
			mipaddress = "";
		}
		/// <summary>
		/// Intializes a new instance of the SnmpIPAddress class that contains ip address.
		/// </summary>
		/// <param name="ipaddress"></param>
		public SnmpIPAddress(string ipaddress) 
		{
			mipaddress = ipaddress;
		}
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public override void AnalyseBuffer(ref byte[] buffer)
		{
			if(buffer[0] != (byte)EnumBERTag.sb_ipaddress)
				throw new System.ApplicationException("The Snmp IPAddress error.");
			ByteArray.DecreaseByteArray(ref buffer, 1);
			SnmpLength.Resolve(ref buffer);
			string strTemp = "";
			for (int i=1; i<=4; i++)
			{
				byte Ch = ByteArray.DecreaseByteArray(ref buffer, 1)[0];
                strTemp += Ch.ToString();
				if (i != 4)
					strTemp += ".";
			}
			mipaddress = strTemp;
		}

		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public override byte[]  ToByteArray()
		{
			byte[] buffer = new byte[20];
			int offset = 0;
			char[] v= new char[1]{'.'};
			string[] vars  = this.mipaddress.Split(v);
			if (vars.Length==4)
			{
				buffer[offset++]=(byte)EnumBERTag.sb_ipaddress;
				Array.Copy(SnmpLength.Resolve(4), 0, buffer, offset, SnmpLength.Resolve(4).Length);
				offset += SnmpLength.Resolve(4).Length;
				try
				{
					foreach(string ch in vars)
					{
						buffer[offset++]  = Byte.Parse(ch);
					}
					byte[] ret = new byte[offset];
					Array.Copy(buffer,0, ret, 0, offset);
					return ret;
				}
				catch
				{
					throw new System.ApplicationException("Invalid IP Address format");
				}
			}
			else
			{
				throw new System.ApplicationException("Invalid IP Address format");
			}
		}
		/// <summary>
		/// Gets the ip address that contains in this class.
		/// </summary>
		public string Data
		{
			get
			{
				return mipaddress;
			}
		}
	}
}
