using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SB.
	/// </summary>
	internal abstract class SB
	{
		/// <summary>
		/// The reference of the SE.
		/// </summary>
		private SE mapplication;
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public abstract void AnalyseBuffer(ref byte[] buffer);
		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public abstract byte[] ToByteArray();

		/// <summary>
		/// Intializes a new instance of the SB class.
		/// </summary>
		public SB()
		{
			mapplication = null;
		}
		/// <summary>
		/// Gets the reference of thr SE that points to this object.
		/// </summary>
		internal SE Application
		{
			get
			{
				return mapplication;
			}
			set
			{
				mapplication = value;
			}
		}
	}
}
