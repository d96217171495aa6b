using System;

namespace SnmpSource
{
	/// <summary>
	/// Snmp Version Number
	/// </summary>
	public enum SnmpVersion
	{
		/// <summary>
		/// The values are the version field as sent on the wire.
		/// </summary>
		Version1 = 0,
		Version2 = 1
	}

	/// <summary>
	/// Error Type Reporting by Snmp
	/// </summary>
	public enum SnmpErrorStatus
	{
		noError = 0,
		tooBig = 1,
		noSuchName = 2,
		badValue = 3,
		readOnly = 4,
		genErr = 5,
		noAccess = 6,
		wrongType = 7,
		wrongLength = 8,
		wrongEncoding = 9,
		wrongValue = 10,
		noCreation = 11,
		inconsistentValue = 12,
		resourceUnavailable = 13,
		commitFailed = 14,
		undoFailed = 15,
		authorizationErr = 16,
		notWritable = 17,
		inconsistentName = 18,
		/// <summary>
		/// socketErr and versionIncompatible are local codes reported to callbacks, never read from
		/// a packet.
		/// </summary>
		socketErr = 19,
		versionIncompatible = 20
	}

	/// <summary>
	/// Snmp variable types
	/// </summary>
	public enum SnmpVarType
	{
		/// <summary>
		/// Values are the BER tags of the types; Decode also produces NSAP and exception tags with
		/// no member here.
		/// </summary>
		Null = 5,
		INT  = 2,
		STRING = 4,
		OID = 6,
		IP = 64,
		COUNTER32 = 65,
		GAUGE32 = 66,
		TIMERTICKS = 67,
		OPAQUE = 68,
		COUNTER64 = 70,
		UINT = 71
	}

	/// <summary>
	/// SNMP PDU Type
	/// </summary>
	public enum EnumPduType
	{
		/// <summary>
		/// Values are the context tags of each PDU type.
		/// </summary>
		GetPdu = 0xA0,
		GetNextPdu = 0xA1,
		ResponsePdu = 0xA2,
		SetPdu = 0xA3,
		TrapV1Pdu = 0xA4,
		GetBulkPdu = 0xA5,
		InformPdu = 0xA6,
		TrapV2Pdu = 0xA7,
		ReportPdu = 0xA8
	}

	public enum SnmpV1TrapType
	{
		coldStart = 0,
		warmStart = 1,
		linkDown = 2,
		linkUp = 3,
		authenticationFailure = 4,
		egpNeighborLoss = 5,
		enterpriseSpecific = 6
	}

	/// <summary>
	/// BER tag of each SNMP type and PDU, as written in the first byte of its encoding.
	/// </summary>
	internal enum EnumBERTag
	{
		sb_integer = 0x02,
		sb_octetstring = 0x04,
		sb_null = 0x05,
		sb_object_identifier = 0x06,
		sb_sequence = 0x30,
		sb_set_of = 0x31,
		sb_ipaddress = 0x40,
		sb_counter32 = 0x41,
		sb_gauge32 = 0x42,
		sb_timeticks = 0x43,
		sb_opaque = 0x44,
		sb_nsap = 0x45,
		sb_counter64 = 0x46,
		sb_unsigned32 = 0x47,
		sb_nosuchobject = 0x80,
		sb_nosuchinstance = 0x81,
		sb_endofmibview = 0x82,
		sb_get_request = 0xA0,
		sb_getnext_request = 0xA1,
		sb_response = 0xA2,
		sb_set_request = 0xA3,
		sb_trapv1 = 0xA4,
		sb_get_bulk_request = 0xA5,
		sb_inform_request = 0xA6,
		sb_trapv2 = 0xA7,
		sb_report = 0xA8
	}
}
