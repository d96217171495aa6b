namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpNoSuchObject.
	/// </summary>
	internal class SnmpNoSuchObject : SnmpApplicationExceptionBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpNoSuchObject classs.
		/// </summary>
		public SnmpNoSuchObject()
		{
			// Encoded as this tag plus a zero length byte, with no value.
			bertag = (byte) EnumBERTag.sb_nosuchobject;
		}
	}
}
