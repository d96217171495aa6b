namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpGetNextPDU.
	/// </summary>
	internal class SnmpGetNextPDU : SnmpPduBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpGetNextPDU class.
		/// </summary>
		public SnmpGetNextPDU()
		{
			// Only the tag differs; everything else comes from SnmpPduBase.
			bertag = (byte)EnumBERTag.sb_getnext_request;
		}
	}
}
