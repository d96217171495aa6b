namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpReportPDU.
	/// </summary>
	internal class SnmpReportPDU : SnmpPduBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpReportPDU class.
		/// </summary>
		public SnmpReportPDU()
		{
			// Only the tag differs; everything else comes from SnmpPduBase.
			bertag = (byte)EnumBERTag.sb_report;
		}
	}
}
