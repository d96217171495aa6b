using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpNull.
	/// </summary>
	internal class SnmpNull : SnmpBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpNull class.
		/// </summary>
		public SnmpNull()
		{
		}
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public override void AnalyseBuffer(ref byte[] buffer)
		{
			// Check if it is the object type --- Null Type.
			if (buffer[0] != (byte)EnumBERTag.sb_null || buffer.Length < 2)
				throw new System.ApplicationException("Snmp NULL error");

			// Analyse this Snmp object.
			ByteArray.DecreaseByteArray(ref buffer, 2);
		}
		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public override byte[]  ToByteArray()
		{
			// A null is the tag followed by a zero length byte; the second element stays 0 from
			// allocation, matching the two bytes AnalyseBuffer consumes.
			byte[] buf = new byte[2];
			buf[0] = (byte)EnumBERTag.sb_null;
			return buf;
		}
	}
}
