namespace SnmpSource.Mib
{
	/// <summary>
	/// OBJECT-IDENTITY, MODULE-IDENTITY, OBJECT-TYPE, NOTIFICATION-TYPE, TEXTUAL-CONVENTION,
	/// OBJECT-GROUP, NOTIFICATION-GROUP, MODULE-COMPLIANCE, AGENT-CAPABILITIES, 
	/// </summary>
	internal enum MibObjType
	{
		/// <summary>
		/// Zero stands for Unknown, so a default value reads as Unknown.
		/// </summary>
		Exports = 0x01,
		Imports = 0x02,
		ObjectIdentifier = 0x03,
		Macro = 0x04,
		ObjectType = 0x05,
		ObjectGroup = 0x06,
		ObjectIdentity = 0x07,
		ModuleIdentity = 0x08,
		NotificationType = 0x09,
		NotificationGroup = 0x0A,
		ModuleCompliance = 0x0B,
		TrapType = 0x0C,
		TextualConvention = 0x0D,
		Table = 0x0E,
		Unknown = 0x00
	}
}
