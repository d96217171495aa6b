namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpGetBulkPDU.
	/// </summary>
	internal class SnmpGetBulkPDU : SnmpPduBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpGetBulkPDU class.
		/// </summary>
		public SnmpGetBulkPDU()
		{
			// Only the tag differs; everything else comes from SnmpPduBase.
			bertag = (byte) EnumBERTag.sb_get_bulk_request;
		}
	}
}
