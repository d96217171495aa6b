/*
 * Tests SnmpPdu and SnmpVariable encoding and decoding. They cover fixed bytes for a default GET,
 * round trips of each value type and PDU type, and exception values from an agent. They also cover
 * refusal of mismatched variables, of PDU types version 1 cannot carry, of version 3 and of
 * malformed input. V1Trap and AssertIsV1Trap are shared with the trap listener tests.
 */
using System;
using SnmpSource;
using Xunit;

namespace SnmpSource.Tests
{
	public class PduTests
	{
		static SnmpPdu Decode(byte[] bytes)
		{
			SnmpPdu pdu = new SnmpPdu();
			pdu.Decoding(bytes);
			return pdu;
		}

		/// <summary>
		/// Expects byte pairs separated by single spaces; an extra space makes an empty part that
		/// fails to parse.
		/// </summary>
		static byte[] Hex(string hex)
		{
			string[] parts = hex.Split(' ');
			byte[] bytes = new byte[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				bytes[i] = Convert.ToByte(parts[i], 16);
			return bytes;
		}

		[Fact]
		public void EncodesV1GetToKnownBytes()
		{
			// Only the variable is set, so these bytes pin every default of a new PDU along with
			// the GET layout; changing a default changes them.
			SnmpPdu pdu = new SnmpPdu();
			pdu.AddRequestVariables(SnmpVariable.CreateSnmpVariable("1.3.6.1.2.1.1.1.0"));
			Assert.Equal(Hex("30 26 02 01 00 04 06 70 75 62 6C 69 63 A0 19 02 01 01 02 01 00 02 01 00 30 0E 30 0C 06 08 2B 06 01 02 01 01 01 00 05 00"),
				pdu.Encoding());
		}

		[Fact]
		public void DecodesEveryValueTypeItEncodes()
		{
			// These values sit on encoding edges. The strings of 200 and 3000 characters need one
			// and two length bytes after the long-form marker. The 300 in the OID is a
			// sub-identifier above 127, and the Counter64 values go past 32 bits.
			object[][] values = new object[][]
			{
				new object[] { SnmpVarType.INT, -1 },
				new object[] { SnmpVarType.INT, 128 },
				new object[] { SnmpVarType.INT, int.MinValue },
				new object[] { SnmpVarType.INT, int.MaxValue },
				new object[] { SnmpVarType.STRING, new string('x', 200) },
				new object[] { SnmpVarType.STRING, new string('x', 3000) },
				new object[] { SnmpVarType.OID, "1.3.6.1.4.1.424242.300" },
				new object[] { SnmpVarType.IP, "127.0.0.1" },
				new object[] { SnmpVarType.COUNTER32, uint.MaxValue },
				new object[] { SnmpVarType.GAUGE32, 128u },
				new object[] { SnmpVarType.TIMERTICKS, 0x8000u },
				new object[] { SnmpVarType.UINT, 7u },
				new object[] { SnmpVarType.OPAQUE, "opaque" },
				new object[] { SnmpVarType.COUNTER64, 0x100000001UL },
				new object[] { SnmpVarType.COUNTER64, ulong.MaxValue },
				new object[] { SnmpVarType.Null, null }
			};
			SnmpPdu pdu = new SnmpPdu();
			pdu.Version = SnmpVersion.Version2;
			pdu.PduType = EnumPduType.ResponsePdu;
			for (int i = 0; i < values.Length; i++)
				pdu.AddRequestVariables(SnmpVariable.CreateSnmpVariable("1.3.6.1.2.1.1." + i, values[i][1], (SnmpVarType)values[i][0]));

			SnmpPdu decoded = Decode(pdu.Encoding());

			Assert.Equal(values.Length, decoded.InnerVariables.Count);
			for (int i = 0; i < values.Length; i++)
			{
				Assert.Equal("1.3.6.1.2.1.1." + i, decoded.InnerVariables[i].OID);
				Assert.Equal((int)(SnmpVarType)values[i][0], decoded.InnerVariables[i].Type);
				// Assert.Equal on two objects uses Equals, so decoded Data must come back as the
				// same CLR type that went in (int, uint, ulong or string), not just the same
				// number.
				Assert.Equal(values[i][1], decoded.InnerVariables[i].Data);
			}
		}

		[Fact]
		public void EncodesIntegerEdgesAndLongLengths()
		{
			SnmpPdu pdu = new SnmpPdu();
			// 128 and -129 each lie just outside -128..127, the range of one signed byte, and 300
			// characters need a long length form, so these fragments check the longer encodings.
			pdu.AddRequestVariables(SnmpVariable.CreateSnmpVariable("1.3", 128, SnmpVarType.INT));
			pdu.AddRequestVariables(SnmpVariable.CreateSnmpVariable("1.3", -129, SnmpVarType.INT));
			pdu.AddRequestVariables(SnmpVariable.CreateSnmpVariable("1.3", new string('x', 300), SnmpVarType.STRING));
			string hex = BitConverter.ToString(pdu.Encoding());

			Assert.StartsWith("30-82-01-65-", hex);
			Assert.Contains("06-01-2B-02-02-00-80-", hex);
			Assert.Contains("06-01-2B-02-02-FF-7F-", hex);
			Assert.Contains("06-01-2B-04-82-01-2C-78-", hex);
		}

		[Fact]
		public void DecodesExceptionValuesFromAnAgent()
		{
			string binding = "30 0C 06 08 2B 06 01 02 01 01 01 00 ";
			// The three bindings share one OID and differ only in their value tag, and Type keeps
			// each raw tag as decoded.
			SnmpPdu pdu = Decode(Hex("30 42 02 01 01 04 06 70 75 62 6C 69 63 A2 35 02 01 2A 02 01 00 02 01 00 30 2A "
				+ binding + "80 00 " + binding + "81 00 " + binding + "82 00"));

			Assert.Equal(SnmpVersion.Version2, pdu.Version);
			Assert.Equal(42, pdu.RequestID);
			Assert.Equal(0x80, pdu.InnerVariables[0].Type);
			Assert.Equal(0x81, pdu.InnerVariables[1].Type);
			Assert.Equal(0x82, pdu.InnerVariables[2].Type);
		}

		[Fact]
		public void DecodesEachPduTypeWithItsFields()
		{
			// Each of these types carries a request ID, error status and error index, and each
			// round trip must keep them.
			foreach (EnumPduType type in new EnumPduType[] { EnumPduType.ResponsePdu, EnumPduType.SetPdu, EnumPduType.TrapV2Pdu, EnumPduType.InformPdu, EnumPduType.ReportPdu })
			{
				SnmpPdu pdu = new SnmpPdu();
				pdu.Version = SnmpVersion.Version2;
				pdu.Community = "private";
				pdu.PduType = type;
				pdu.RequestID = 300;
				pdu.ErrorStatus = SnmpErrorStatus.noSuchName;
				pdu.ErrorIndex = 2;
				pdu.AddRequestVariables(SnmpVariable.CreateSnmpVariable("1.3.6.1.2.1.1.3.0", 5u, SnmpVarType.TIMERTICKS));
				SnmpPdu decoded = Decode(pdu.Encoding());
				Assert.Equal(type, decoded.PduType);
				Assert.Equal("private", decoded.Community);
				Assert.Equal(300, decoded.RequestID);
				Assert.Equal(SnmpErrorStatus.noSuchName, decoded.ErrorStatus);
				Assert.Equal(2, decoded.ErrorIndex);
				Assert.Equal(5u, decoded.InnerVariables[0].Data);
			}

			// GetBulk is built on its own with its two counts, which must survive the round trip.
			SnmpPdu bulk = new SnmpPdu();
			bulk.Version = SnmpVersion.Version2;
			bulk.PduType = EnumPduType.GetBulkPdu;
			bulk.BulkNonRepeaters = 1;
			bulk.BulkMaxRepetitions = 25;
			bulk.AddRequestVariables(SnmpVariable.CreateSnmpVariable("1.3.6.1.2.1.2"));
			SnmpPdu decodedBulk = Decode(bulk.Encoding());
			Assert.Equal(EnumPduType.GetBulkPdu, decodedBulk.PduType);
			Assert.Equal(1, decodedBulk.BulkNonRepeaters);
			Assert.Equal(25, decodedBulk.BulkMaxRepetitions);

			// V1Trap never sets Version, so the decoded Version1 shows that a new PDU defaults to
			// version 1.
			SnmpPdu decodedTrap = Decode(V1Trap().Encoding());
			Assert.Equal(SnmpVersion.Version1, decodedTrap.Version);
			AssertIsV1Trap(decodedTrap);
		}

		/// <summary>
		/// Gives each trap field its own value, so AssertIsV1Trap can check every field after
		/// decoding or after delivery to a listener.
		/// </summary>
		internal static SnmpPdu V1Trap()
		{
			SnmpPdu trap = new SnmpPdu();
			trap.PduType = EnumPduType.TrapV1Pdu;
			trap.V1Enterprise = "1.3.6.1.4.1.424242";
			trap.V1remoteipaddress = "127.0.0.1";
			trap.V1GenericTrap = SnmpV1TrapType.enterpriseSpecific;
			trap.V1SpecificTrap = 7;
			trap.V1TimeStamp = 4242;
			trap.AddRequestVariables(SnmpVariable.CreateSnmpVariable("1.3.6.1.2.1.2.2.1.1.1", 1, SnmpVarType.INT));
			return trap;
		}

		internal static void AssertIsV1Trap(SnmpPdu trap)
		{
			Assert.Equal(EnumPduType.TrapV1Pdu, trap.PduType);
			Assert.Equal("1.3.6.1.4.1.424242", trap.V1Enterprise);
			Assert.Equal("127.0.0.1", trap.V1remoteipaddress);
			Assert.Equal(SnmpV1TrapType.enterpriseSpecific, trap.V1GenericTrap);
			Assert.Equal(7, trap.V1SpecificTrap);
			Assert.Equal(4242u, trap.V1TimeStamp);
			Assert.Equal(1, trap.InnerVariables[0].Data);
		}

		[Fact]
		public void Version1RefusesPdusItCannotCarry()
		{
			foreach (EnumPduType type in new EnumPduType[] { EnumPduType.GetBulkPdu, EnumPduType.InformPdu, EnumPduType.TrapV2Pdu, EnumPduType.ReportPdu })
			{
				// A new PDU is version 1, so setting only the type is enough to reach the refusal
				// in Encoding.
				SnmpPdu pdu = new SnmpPdu();
				pdu.PduType = type;
				ApplicationException e = Assert.Throws<ApplicationException>(() => pdu.Encoding());
				Assert.Equal("Version1 does not support this type of PDU", e.Message);
			}
		}

		[Fact]
		public void CreateSnmpVariableAndEncodingCheckValues()
		{
			// CreateSnmpVariable refuses an empty OID and data whose CLR type does not fit the
			// requested type, such as an int for COUNTER32 or a uint for INT.
			Assert.Throws<ApplicationException>(() => SnmpVariable.CreateSnmpVariable(""));
			Assert.Throws<ApplicationException>(() => SnmpVariable.CreateSnmpVariable("1.3", 1, SnmpVarType.COUNTER32));
			Assert.Throws<ApplicationException>(() => SnmpVariable.CreateSnmpVariable("1.3", 1u, SnmpVarType.INT));
			Assert.Throws<ApplicationException>(() => SnmpVariable.CreateSnmpVariable("1.3", 1, SnmpVarType.IP));
			Assert.Throws<ApplicationException>(() => SnmpVariable.CreateSnmpVariable("1.3", 1, SnmpVarType.COUNTER64));
			Assert.Throws<ApplicationException>(() => SnmpVariable.CreateSnmpVariable("1.3", 1, SnmpVarType.STRING));

			// Setting Type after creation skips the check in CreateSnmpVariable, so Encoding must
			// catch OID and IP variables that lack data of that kind.
			foreach (SnmpVarType type in new SnmpVarType[] { SnmpVarType.OID, SnmpVarType.IP })
			{
				SnmpVariable v = SnmpVariable.CreateSnmpVariable("1.3");
				v.Type = (int)type;
				SnmpPdu pdu = new SnmpPdu();
				pdu.AddRequestVariables(v);
				Assert.Throws<ApplicationException>(() => pdu.Encoding());
			}
		}

		[Fact]
		public void DecodingRejectsVersion3AndMalformedMessages()
		{
			SnmpPdu v3 = new SnmpPdu();
			ApplicationException e = Assert.Throws<ApplicationException>(() =>
				v3.Decoding(Hex("30 0F 02 01 03 04 06 70 75 62 6C 69 63 A2 02 30 00")));
			Assert.Equal("Version 3 is not support in this version.", e.Message);

			SnmpPdu bad = new SnmpPdu();
			// This malformed message gives the generic format error text.
			e = Assert.Throws<ApplicationException>(() => bad.Decoding(Hex("30 06 02 01 00 02 01 05")));
			Assert.Equal("SNMP error: Format.", e.Message);
		}
	}
}
