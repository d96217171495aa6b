namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpTimerTicks.
	/// </summary>
	internal class SnmpTimerTicks : SnmpUnsignedInteger
	{
		/// <summary>
		/// Intializes a new instance of the SnmpTimerTicks class.
		/// </summary>
		public SnmpTimerTicks()
		{
			// Set after the base constructor runs, so this tag replaces any tag the base assigns.
			bertag = (byte)EnumBERTag.sb_timeticks;
		}
		/// <summary>
		/// Intializes a new instance of the SnmpTimerTicks class that contains timetick raw data.
		/// </summary>
		/// <param name="timerticks"></param>
		public SnmpTimerTicks(uint timerticks):base(timerticks)
		{
			// Assigned after base(timerticks), so the timeticks tag overrides the base's tag.
			bertag = (byte)EnumBERTag.sb_timeticks;
		}
	}
}
