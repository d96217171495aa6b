using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpBase.
	/// </summary>
	internal abstract class SnmpBase
	{
		/// <summary>
		/// The reference of the SnmpDecoder.
		/// </summary>
		private SnmpDecoder mdecoder;
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public abstract void AnalyseBuffer(ref byte[] buffer);
		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public abstract byte[] ToByteArray();

		/// <summary>
		/// Intializes a new instance of the SnmpBase class.
		/// </summary>
		public SnmpBase()
		{
			mdecoder = null;
		}
		/// <summary>
		/// Gets the reference of the SnmpDecoder that points to this object.
		/// </summary>
		internal SnmpDecoder Decoder
		{
			get
			{
				return mdecoder;
			}
			set
			{
				mdecoder = value;
			}
		}
	}
}
