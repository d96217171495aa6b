using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpZero.
	/// </summary>
	internal class SnmpZero : SnmpBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpZero class.
		/// </summary>
		public SnmpZero()
		{
		}
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
        public override void AnalyseBuffer(ref byte[] buffer)
		{
			// Consumes one byte without checking its value; on an empty buffer nothing is
			// consumed.
			ByteArray.DecreaseByteArray(ref buffer, 1);
		}
		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public override byte[]  ToByteArray()
		{
			// Returns null rather than an empty array, so it contributes no bytes.
			return null;
		}
	}
}
