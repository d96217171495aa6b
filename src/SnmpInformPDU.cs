namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpInformPDU.
	/// </summary>
	internal class SnmpInformPDU : SnmpPduBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpInformPDU class.
		/// </summary>
		public SnmpInformPDU()
		{
			// Only the tag differs; everything else comes from SnmpPduBase.
			bertag = (byte) EnumBERTag.sb_inform_request;
		}
	}
}
