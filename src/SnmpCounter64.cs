using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpCounter64.
	/// </summary>
	internal class SnmpCounter64 : SnmpBase
	{
		/// <summary>
		/// The counter 64 storage.
		/// </summary>
		private ulong mcounter64;
		/// <summary>
		/// Intializes a new instance of the SnmpCounter64 class.
		/// </summary>
		public SnmpCounter64()
		{
			mcounter64 = 0;
		}
		/// <summary>
		/// Intializes a new instance of the SnmpCounter64 class that contains counter64.
		/// </summary>
		/// <param name="counter64"></param>
		public SnmpCounter64(ulong counter64)
		{
			mcounter64 = counter64;
		}
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public override void AnalyseBuffer(ref byte[] buffer)
		{
			if (buffer[0] != (byte)EnumBERTag.sb_counter64)
				throw new System.ApplicationException("SNMP Counter64 Error.");
			ByteArray.DecreaseByteArray(ref buffer, 1);
			uint length = SnmpLength.Resolve(ref buffer);
			if (length > 0)
			{
				uint temp1 = ByteArray.DecreaseByteArray(ref buffer, 1)[0];
				uint temp2 = 0;
				if (length > 4)
				{
					byte length1 = (byte)(length - 4);
					length = 4;
					while (--length1 > 0)
					{
						temp1 <<= 8;
						temp1 |= ByteArray.DecreaseByteArray(ref buffer, 1)[0];
					}
					temp2 = ByteArray.DecreaseByteArray(ref buffer, 1)[0];
				}
				else
				{
					temp2 = temp1;
					temp1 = 0;
				}
				while (--length > 0)
				{
					temp2 <<= 8;
					temp2 |= ByteArray.DecreaseByteArray(ref buffer, 1)[0];
				}
				ulong temp3 = temp1;
				temp3 <<= 32;
				temp3 |= temp2;
				mcounter64 = temp3;
			}
			else
			{
				mcounter64 = 0;
			}
		}
		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public override byte[]  ToByteArray()
		{
			byte[] buffer = new byte[16];
			int tmpoffset = 0;
			uint value1 = (uint) ((mcounter64 & 0xFFFFFFFF00000000L) >> 32);
			uint value2 = (uint) (mcounter64 & 0xFFFFFFFF);
			if (value1 > 0)
			{
				Array.Copy(new SnmpUnsignedInteger(value1).ToByteArray(), 0, buffer, tmpoffset, new SnmpUnsignedInteger(value1).ToByteArray().Length);
				tmpoffset += new SnmpUnsignedInteger(value1).ToByteArray().Length;
				uint tmp = 0xFF000000;
				byte value = 0;
				for (int i = 1; i <= 4; i++)
				{
					value = ((byte) ((value2 & tmp) >> ((8 * (4 - i)) & 0x1F)));
					tmp >>= 8;
					buffer[tmpoffset++] = value;
				}
				buffer[1] = (byte)(buffer[1] + 4);
			}
			else
			{
				Array.Copy(new SnmpUnsignedInteger(value2).ToByteArray(), 0, buffer, tmpoffset, new SnmpUnsignedInteger(value2).ToByteArray().Length);
				tmpoffset += new SnmpUnsignedInteger(value2).ToByteArray().Length;
			}
			buffer[0] = (byte) EnumBERTag.sb_counter64;
			byte[] ret = new byte[tmpoffset];
			Array.Copy(buffer, 0, ret, 0, tmpoffset);
			return ret;
		}

		/// <summary>
		/// Gets the counter64 in this class.
		/// </summary>
		public ulong Data
		{
			get
			{
				return mcounter64;
			}
		}
	}
}
