namespace SnmpSource
{
    /// <summary>
    /// Summary description for SnmpTrapVersion2PDU.
    /// </summary>
    internal class SnmpTrapVersion2PDU : SnmpPduBase
    {
        /// <summary>
        /// Intializes a new instance of the SnmpTrapVersion2PDU class.
        /// </summary>
        public SnmpTrapVersion2PDU()
        {
            // Only the tag differs; everything else is inherited from SnmpPduBase.
            bertag = (byte)EnumBERTag.sb_trapv2;
        }
    }
}
