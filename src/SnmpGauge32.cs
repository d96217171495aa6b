namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpGauge32.
	/// </summary>
	internal class SnmpGauge32 : SnmpUnsignedInteger
	{
		/// <summary>
		/// Intializes a new instance of the SnmpGauge32 class.
		/// </summary>
		public SnmpGauge32()
		{
			// Set after the base constructor runs, so this tag replaces any tag the base assigns.
			bertag = (byte)EnumBERTag.sb_gauge32;
		}
		/// <summary>
		/// Intializes a new instance of the SnmpGauge32 class that contains gauge32.
		/// </summary>
		/// <param name="gauge32"></param>
		public SnmpGauge32(uint gauge32):base(gauge32)
		{
			// Assigned after base(gauge32), so the gauge tag overrides the base's tag.
			bertag = (byte)EnumBERTag.sb_gauge32;
		}
	}
}
