using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpUnsignedInteger.
	/// </summary>
	internal class SnmpUnsignedInteger : SnmpBase
	{
		protected byte bertag;

		/// <summary>
		/// The storage for unsigned integer number
		/// </summary>
		private uint munsignedinteger;
		/// <summary>
		/// Intializes a new instance of the SnmpUnsignedInteger class.
		/// </summary>
		public SnmpUnsignedInteger()
		{
			munsignedinteger = 0;
			bertag = (byte) EnumBERTag.sb_unsigned32;
		}
		/// <summary>
		/// Intializes a new instance of the SnmpUnsignedInteger class that contains unsigned integer number.
		/// </summary>
		/// <param name="usignedinteger">Unsigned Integer</param>
		public SnmpUnsignedInteger(uint usignedinteger)
		{
			bertag = (byte) EnumBERTag.sb_unsigned32;
			munsignedinteger = usignedinteger;
		}
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public override void AnalyseBuffer(ref byte[] buffer)
		{
			if (buffer[0] == bertag)
			{
				ByteArray.DecreaseByteArray(ref buffer, 1);
				
				uint j = SnmpLength.Resolve(ref buffer);
				
				uint i = 0;
				if (j > 0)
				{
					i = ByteArray.DecreaseByteArray(ref buffer, 1)[0];
					while (--j > 0)
					{
						i <<= 8;
						i |= ByteArray.DecreaseByteArray(ref buffer, 1)[0];
					}
				}
				munsignedinteger = i;
			}
			else
			{
				throw new System.Exception("Snmp Type Mismatch Unsigned Integer.");
			}
		}
		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public override byte[]  ToByteArray()
		{
			byte[] buffer = new byte[10];
			int tmpoffset=0;
			uint value=munsignedinteger;
			byte tmpoffset1 = 1;
			
			buffer[tmpoffset++] = (byte)(0x000000FF & (value));//最低8位
			while ((value = value >> 7) > 0)
			{
				value>>=1;
				buffer[tmpoffset++] = (byte)(0x000000FF & (value));//最低8位
				tmpoffset1++;
			}
			buffer[tmpoffset++] = tmpoffset1;
			buffer[tmpoffset++] = bertag;
			
			byte[] ret = new byte[tmpoffset];
			Array.Copy(buffer, 0, ret, 0, tmpoffset);
			Array.Reverse(ret);
			return ret;
		}

		/// <summary>
		/// Gets the unsigned integer number that contains in this class.
		/// </summary>
		public uint Data
		{
			get
			{
				return munsignedinteger;
			}
		}
	}
}
