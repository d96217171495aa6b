using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpLength.
	/// </summary>
	internal class SnmpLength
	{
		/// <summary>
		/// True, if length in packet is indefinite.
		/// </summary>
		private static bool mindefinate = false;

		public static uint Resolve(ref byte[] buffer)
		{
			// init 
			mindefinate = false;
			uint ret = 0;
			if (buffer.Length <= 0)
				return ret;

			#region Decrease the byte length
			// take one byte
			byte length = ByteArray.DecreaseByteArray(ref buffer, 1)[0];
			
			// 0xxxxxxx
			if ((length & 0x80) == 0)
			{
				return length;
			}

			// 1xxxxxxx
			uint private_times = 0;
            length &= 0x7f;
			if (length > 0)
			{
				private_times = ByteArray.DecreaseByteArray(ref buffer, 1)[0];
				while (--length > 0)
				{
					private_times <<= 8;
					private_times |= ByteArray.DecreaseByteArray(ref buffer, 1)[0];
				}
				return private_times;
			}
			// 10000000, we assume it is a SNMP Object.
			else
			{
				mindefinate = true;
				return private_times;
			}
			#endregion
		}

		public static byte[] Resolve(uint length)
		{
			byte[] buffer = new byte[10];
			int i = 0;
			uint private_length = length;

			if (private_length > 127)
			{
				byte svar = 129;
				buffer[i++] = (byte)(private_length & 0xFF);
				while((private_length=(private_length>>8)) > 0)
				{
					buffer[i++] = (byte)(private_length & 0xFF);
					svar++;
				}
				buffer[i++] = (byte)(svar & 0xFF);
			}
			else
			{
				buffer[i++] = (byte)(private_length & 0xFF);
			}
			byte[] buf = new byte[i];
			Array.Copy(buffer, 0, buf, 0, i);
			Array.Reverse(buf);
			return buf;		
		}

		/// <summary>
		/// Gets the flag that indicates the length isnot binding.
		/// </summary>
		public static bool Indefinate
		{
			get
			{
				return mindefinate;
			}
		}
	}
}
