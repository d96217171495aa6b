namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpCounter32.
	/// </summary>
	internal class SnmpCounter32 : SnmpUnsignedInteger
	{
		/// <summary>
		/// Intializes a new instance of the SnmpCounter32 class.
		/// </summary>
		public SnmpCounter32()
		{
			// Set after the base constructor has run, so this tag replaces any tag the base
			// assigns.
			bertag = (byte)EnumBERTag.sb_counter32;
		}
		/// <summary>
		/// Intializes a new instance of the SnmpCounter32 class that contains counter32.
		/// </summary>
		/// <param name="count32"></param>
		public SnmpCounter32(uint count32):base(count32)
		{
			// Assigned after base(count32) runs, so the counter tag wins over the base's tag.
			bertag = (byte)EnumBERTag.sb_counter32;
		}
	}
}
