namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpGetPDU.
	/// </summary>
	internal class SnmpGetPDU : SnmpPduBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpGetPDU class.
		/// </summary>
		public SnmpGetPDU()
		{
			// Only the tag differs; everything else comes from SnmpPduBase.
			bertag = (byte)EnumBERTag.sb_get_request;
		}
	}
}
