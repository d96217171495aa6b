using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpApplicationExceptionBase.
	/// </summary>
	internal abstract class SnmpApplicationExceptionBase : SnmpBase
	{
		protected byte	bertag;

		/// <summary>
		/// Intializes a new instance of the SnmpApplicationExceptionBase class.
		/// </summary>
		public SnmpApplicationExceptionBase()
		{
			bertag = 0;
		}
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public override void AnalyseBuffer(ref byte[] buffer)
		{
			// Accepts only a matching tag with at least two bytes, then drops the tag and the
			// length byte, so the value is taken to be empty.
			if ( buffer[0] == bertag && buffer.Length >= 2 )
			{
				ByteArray.DecreaseByteArray(ref buffer, 2);
			}
			else
			{
				throw new System.ApplicationException("Snmp type mismatch");
			}
		}
		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public override byte[]  ToByteArray()
		{
			// Encoded as the tag followed by a zero length byte, which stays 0 from allocation.
			byte[] buffer = new byte[2];
			buffer[0] = bertag;
			return buffer;
		}
	}
}
