namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpResponsePDU.
	/// </summary>
	internal class SnmpResponsePDU : SnmpPduBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpResponsePDU class.
		/// </summary>
		public SnmpResponsePDU()
		{
			// Only the tag differs; everything else comes from SnmpPduBase.
			bertag = (byte)EnumBERTag.sb_response;
		}
	}
}
