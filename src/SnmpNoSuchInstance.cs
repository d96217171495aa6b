namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpNoSuchInstance.
	/// </summary>
	internal class SnmpNoSuchInstance : SnmpApplicationExceptionBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpNoSuchInstance class.
		/// </summary>
		public SnmpNoSuchInstance()
		{
			// Encoded as this tag plus a zero length byte, with no value.
			bertag = (byte) EnumBERTag.sb_nosuchinstance;
		}
	}
}
