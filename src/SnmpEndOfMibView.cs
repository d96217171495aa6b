namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpEndOfMibView.
	/// </summary>
	internal class SnmpEndOfMibView : SnmpApplicationExceptionBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpEndOfMibView class.
		/// </summary>
		public SnmpEndOfMibView()
		{
			// Encoded as this tag plus a zero length byte, with no value.
			bertag = (byte)EnumBERTag.sb_endofmibview;
		}
	}
}
