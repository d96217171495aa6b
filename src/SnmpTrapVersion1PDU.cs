namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpTrapVersion1PDU.
	/// </summary>
	internal class SnmpTrapVersion1PDU : SnmpPduBase
	{
		/// <summary>
		/// Intializes a new instance of the SnmpTrapVersion1PDU class.
		/// </summary>
		public SnmpTrapVersion1PDU()
		{
			// Only the tag differs; everything else comes from SnmpPduBase.
			bertag = (byte)EnumBERTag.sb_trapv1;
		}
	}
}
