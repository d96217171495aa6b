using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpInteger.
	/// </summary>
	internal class SnmpInteger : SnmpBase
	{
		/// <summary>
		/// The storage for integer number
		/// </summary>
		private int minteger;
		/// <summary>
		/// Intializes a new instance of the SnmpInteger class.
		/// </summary>
		public SnmpInteger()
		{
			minteger = 0;
		}
		/// <summary>
		/// Intializes a new instance of the SnmpInteger class that contains integer number.
		/// </summary>
		/// <param name="integer">Integer</param>
		public SnmpInteger(int integer)
		{
			minteger = integer;
		}
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public override void AnalyseBuffer(ref byte[] buffer)
		{
			if (buffer[0] != (byte)EnumBERTag.sb_integer)
				throw new System.ApplicationException("Snmp Integer Error");

			ByteArray.DecreaseByteArray(ref buffer, 1);

			uint j = SnmpLength.Resolve(ref buffer);

			if (j > 0)
			{
				int i = (sbyte) (ByteArray.DecreaseByteArray(ref buffer, 1)[0]);

                while (--j > 0)
				{
					i <<= 8;
					i |= ByteArray.DecreaseByteArray(ref buffer, 1)[0];
				}
				minteger = i;
			}

		}
		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public override byte[]  ToByteArray()
		{
			byte[] buffer = new byte[10];
			int i = 0;
			uint j;
			int svar = minteger;
			byte uvar = 1;
			
			buffer[i++] = (byte)(svar & 0xFF);
			for(j = (uint)(((svar<0)?-svar:svar) >> 7); 
				j > 0; 
				j >>= 8)
			{
				svar >>= 8;
				buffer[i++] = (byte)(svar & 0xFF);
				uvar++;
			}
			buffer[i++] = uvar;
			buffer[i++] = (byte)EnumBERTag.sb_integer;
			byte[] buf = new byte[i];
			Array.Copy(buffer, 0, buf, 0, i);
			Array.Reverse(buf);
			return buf;
		}

		/// <summary>
		/// Gets the integer number that contains in this class.
		/// </summary>
		public int Data
		{
			get
			{
				return minteger;
			}
		}
	}
}
