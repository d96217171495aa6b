namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpSetPDU.
	/// </summary>
	internal class SnmpSetPDU : SnmpPduBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpSetPDU class.
		/// </summary>
		public SnmpSetPDU()
		{
			// Only the tag differs; everything else comes from SnmpPduBase.
			bertag = (byte)EnumBERTag.sb_set_request;
		}
	}
}
