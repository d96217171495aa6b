/*
 * Holds one SNMP message in fields and converts it to and from BER bytes through the wrapper
 * objects of the decoder. Encoding checks the version first, then builds an outer sequence of
 * version, community and one PDU object whose children depend on the PDU type: request id and
 * error fields for ordinary PDUs, bulk counts for GetBulk, trap fields for a version 1 trap, each
 * followed by the bindings from the collection. Decoding reads the same layout by fixed position
 * and fills the fields back in.
 */
using System;
using System.Net.Sockets;
namespace SnmpSource
{
	/// <summary>
	/// SNMPv1, V2c and V3 messages all contain a <PDU> (protocol data unit) encoded as shown below, 
	/// where each line of the syntax represents an encoded ASN.1 data-type used to represent it.
	/// </summary>
	public class SnmpPdu
	{
		/// <summary>
		/// Encoding writes Version1 as integer 0 and any other value as 1, and Decoding casts the
		/// received integer straight back, so 0 and 1 are the only numbers that round-trip.
		/// </summary>
		private SnmpVersion version;
		private EnumPduType pdutype;
		private string community;
		/// <summary>
		/// Created once and never replaced: Decoding clears and refills this same collection, so a
		/// reference taken from InnerVariables sees the decoded bindings.
		/// </summary>
		private SnmpVarCollection variablebinding;
		private int requestid;
		private int errorindex;
		private SnmpErrorStatus errorstatus;
		private int maxrepetitions; //is an integer (0..max-bindings) defining the maximum number of 
									//repeated variable bindings requested for any of the repeating
									//variables. It is ignored in Set-Request PDUs.
		private int nonrepeaters;//is an integer (0..max-bindings) defining the number of non-repeating
									//variables. It is ignored in set-request PDUs.
		
		//SNMPv1 Trap
		private string remoteipaddress;
		private string enterprise; //is the type of object generating the trap.
		private SnmpV1TrapType generictrap;
		private int specifictrap;
		private uint timestamp;//is the time of the trap.
		
		//-------------------------------------------------------------------------------------
		//Constructor of SnmpPdu
		public SnmpPdu()
		{
			// Defaults describe a version 1 Get with community "public" and request id 1, ready to
			// encode once bindings are added; maxrepetitions 10 matters only if PduType is set to
			// GetBulkPdu.
			this.variablebinding = new SnmpVarCollection();
			this.requestid = 1;
			this.version = SnmpVersion.Version1; //Default
			this.community = "public"; //Default
			this.pdutype = EnumPduType.GetPdu;
			this.maxrepetitions = 10;
			this.nonrepeaters = 0;
			//Error Field
			this.errorindex = 0; 
			this.errorstatus = SnmpErrorStatus.noError;
			//Trap Field
			this.enterprise = "";
			this.remoteipaddress = "";
			this.generictrap = SnmpV1TrapType.coldStart;
			this.specifictrap = 0;
			this.timestamp = 0;
		}

		/// <summary>
		/// Ensure that this Pdu is compatiable with its version
		/// </summary>
		/// <returns></returns>
		internal bool CheckVersionCompatiblility()
		{
			// Only version 1 restricts PDU types; the method returns true whenever it returns, so
			// callers depend on the exception rather than the result.
			if (this.version == SnmpVersion.Version1)
			{
				if ((this.PduType == EnumPduType.InformPdu) ||
					(this.PduType == EnumPduType.ReportPdu) ||
					(this.PduType == EnumPduType.TrapV2Pdu) ||
					(this.PduType == EnumPduType.GetBulkPdu))
							throw new ApplicationException("Version1 does not support this type of PDU");
			}
			
			return true;
		}

		/// <summary>
		/// Deconstruct the Pdu from bytes encoded according to BER syntax
		/// </summary>
		/// <param name="r"></param>
		public void Decoding(byte[] r)
		{
			// The decoder turns the whole buffer into a tree of wrapper objects; element 0 must be
			// the outer sequence holding version, community and PDU in the positions Encoding
			// writes them.
			SnmpDecoder se = new SnmpDecoder();
			se.AnalyseBuffer(ref r);
			try
			{
				SnmpSequence s = ((SnmpSequence) se.SnmpObjects[0]);
				SnmpInteger sver = (SnmpInteger) s.SnmpObjects[0];
				// A received version number above 1 throws before any field is changed.
				if ((int) version > 1 || sver.Data > 1)
					throw new ApplicationException("Version 3 is not support in this version.");
				// From here fields are assigned one by one, so if a later step throws, version,
				// community and any fields already read keep their new values.
				this.version = (SnmpVersion) sver.Data;
				this.community = ((SnmpOctetString)(s.SnmpObjects[1])).Data;
				SnmpPduBase spb = (SnmpPduBase)s.SnmpObjects[2];
				this.pdutype = spb.PduType;
				switch (this.pdutype)
				{
					case EnumPduType.GetPdu:
					case EnumPduType.GetNextPdu:
					case EnumPduType.ResponsePdu:
					case EnumPduType.SetPdu:
					case EnumPduType.InformPdu:
					case EnumPduType.TrapV2Pdu:
					case EnumPduType.ReportPdu:
						// The casts to SnmpErrorStatus here and to SnmpV1TrapType below keep any
						// number, listed in the enum or not, as C# enum casts do.
						this.RequestID = ((SnmpInteger)spb.SnmpObjects[0]).Data;
						this.ErrorStatus = (SnmpErrorStatus)((SnmpInteger)spb.SnmpObjects[1]).Data;
						this.ErrorIndex = ((SnmpInteger)spb.SnmpObjects[2]).Data;
						this.InnerVariables.Decode((SnmpSequence)spb.SnmpObjects[3]);
						break;
					// GetBulk carries non-repeaters and max-repetitions in the positions ordinary
					// PDUs use for error status and error index.
					case EnumPduType.GetBulkPdu:
						this.RequestID = ((SnmpInteger)spb.SnmpObjects[0]).Data;
						this.BulkNonRepeaters = ((SnmpInteger)spb.SnmpObjects[1]).Data;
						this.BulkMaxRepetitions = ((SnmpInteger)spb.SnmpObjects[2]).Data;
						this.InnerVariables.Decode((SnmpSequence)spb.SnmpObjects[3]);
						break;
					// A version 1 trap has no request id or error fields: enterprise OID, agent
					// address, generic and specific trap numbers and timestamp fill positions 0 to
					// 4, bindings position 5.
					case EnumPduType.TrapV1Pdu:
						this.V1Enterprise = ((SnmpObjectIdentifier)spb.SnmpObjects[0]).Data;
						this.V1remoteipaddress = ((SnmpIPAddress)spb.SnmpObjects[1]).Data;
						this.V1GenericTrap = (SnmpV1TrapType)((SnmpInteger)spb.SnmpObjects[2]).Data;
						this.V1SpecificTrap = ((SnmpInteger)spb.SnmpObjects[3]).Data;
						this.V1TimeStamp = ((SnmpTimerTicks)spb.SnmpObjects[4]).Data;
						this.InnerVariables.Decode((SnmpSequence)spb.SnmpObjects[5]);
						break;
					default:throw new ApplicationException("SNMP error: Unknown Pdu Type.");
				}
			}
			catch (InvalidCastException)
			{
				// A child of an unexpected wrapper type at one of the fixed positions ends here;
				// other exception types, including the ApplicationExceptions above, pass through
				// unchanged.
				throw new ApplicationException("SNMP error: Format.");		
			}
			catch (IndexOutOfRangeException)
			{
				throw new ApplicationException("SNMP error: Out of Range.");
			}
		}

		/// <summary>
		/// Construct the Pdu from bytes conforming to BER syntax
		/// </summary>
		/// <returns></returns>
		public byte[] Encoding ()
		{
			// Runs first so a PDU type that version 1 lacks throws before anything is built.
			CheckVersionCompatiblility();
			SnmpSequence s = new SnmpSequence();
			if (this.version == SnmpVersion.Version1)
				s.SnmpObjects.Add(new SnmpInteger(0));
			else
                s.SnmpObjects.Add(new SnmpInteger(1));
            s.SnmpObjects.Add(new SnmpOctetString(this.community));
            switch (pdutype)
			{
					//Version 1, 2 & 3 
				case EnumPduType.GetPdu:
				case EnumPduType.GetNextPdu:
				case EnumPduType.ResponsePdu:
				case EnumPduType.SetPdu:
				case EnumPduType.InformPdu:
				case EnumPduType.TrapV2Pdu:
				case EnumPduType.ReportPdu:
					//Device usual Pdu
					SnmpPduBase pdu = new SnmpPduBase();
					pdu.PduType = this.pdutype;
					pdu.SnmpObjects.Add(new SnmpInteger(this.RequestID));
					pdu.SnmpObjects.Add(new SnmpInteger((int) this.ErrorStatus));
					pdu.SnmpObjects.Add(new SnmpInteger(this.ErrorIndex));
					pdu.SnmpObjects.Add(this.variablebinding.Encode());
					s.SnmpObjects.Add(pdu);
					break;
				case EnumPduType.GetBulkPdu:
					//Device Bulk Pdu
					SnmpPduBase bulkpdu = new SnmpPduBase();
					bulkpdu.PduType = this.pdutype;
					bulkpdu.SnmpObjects.Add(new SnmpInteger(this.RequestID));
					bulkpdu.SnmpObjects.Add(new SnmpInteger(this.BulkNonRepeaters));
					bulkpdu.SnmpObjects.Add(new SnmpInteger(this.BulkMaxRepetitions));
					bulkpdu.SnmpObjects.Add(this.variablebinding.Encode());
					s.SnmpObjects.Add(bulkpdu);
					break;
				case EnumPduType.TrapV1Pdu:
					//Device Trap
					SnmpPduBase trappdu = new SnmpPduBase();
					trappdu.PduType = this.pdutype;
					// Same order as the TrapV1Pdu case of Decoding, positions 0 to 5.
					trappdu.SnmpObjects.Add(new SnmpObjectIdentifier(this.V1Enterprise));
					trappdu.SnmpObjects.Add(new SnmpIPAddress(this.V1remoteipaddress));
					trappdu.SnmpObjects.Add(new SnmpInteger((int) this.V1GenericTrap));
					trappdu.SnmpObjects.Add(new SnmpInteger(this.V1SpecificTrap));
					trappdu.SnmpObjects.Add(new SnmpTimerTicks(this.V1TimeStamp));
					trappdu.SnmpObjects.Add(this.variablebinding.Encode());
					s.SnmpObjects.Add(trappdu);
					break;
				default:
					throw new ApplicationException("Unknown Pdu Type.");
			}

			return s.ToByteArray();
		}

		public void AddRequestVariables(SnmpVariable var)
		{
			this.variablebinding.Add(var);
		}

		public SnmpVarCollection InnerVariables { get { return this.variablebinding;} }
		public EnumPduType PduType
		{
			get { return pdutype; }
			set { this.pdutype = value; }
		}
		
		public SnmpVersion Version
		{
			get{return this.version;}
			set{this.version = value;}
		}
		
		public string Community
		{
			get{return this.community;}
			// A null community is stored as an empty string, which Encoding then sends as an empty
			// octet string.
			set{if (value != null) this.community = value; else this.community = "";}
		}

		public int ErrorIndex
		{
			get{return this.errorindex;}
			set{this.errorindex = value;}
		}
		
		public SnmpErrorStatus ErrorStatus
		{
			get{return this.errorstatus;}
			set{this.errorstatus = value;}
		}

		public int RequestID
		{
			get{return this.requestid;}
			set{this.requestid = value;}
		}

		/// <summary>
		/// No range is enforced here; the value is sent as given when PduType is GetBulkPdu and
		/// ignored by every other encoding branch.
		/// </summary>
		public int BulkMaxRepetitions
		{
			get { return this.maxrepetitions; }
			set { this.maxrepetitions = value; }
		}

		public int BulkNonRepeaters
		{
			get { return this.nonrepeaters; }
			set { this.nonrepeaters = value; }
		}
		
		public string V1remoteipaddress
		{
			get{return this.remoteipaddress;}
			set{if (value != null) this.remoteipaddress = value; else this.remoteipaddress = "";}
		}
		
		public string V1Enterprise
		{
			get{return this.enterprise;}
			set{if (value != null) this.enterprise = value; else this.enterprise = "";}
		}
		
		public SnmpV1TrapType V1GenericTrap
		{
			get{return this.generictrap;}
			set{this.generictrap = value;}
		}
		
		public int V1SpecificTrap
		{
			get{return this.specifictrap;}
			set{this.specifictrap = value;}
		}

		/// <summary>
		/// Encoded as TimeTicks, a 32-bit unsigned count, which this uint matches.
		/// </summary>
		public uint V1TimeStamp
		{
			get{return this.timestamp;}
			set {this.timestamp = value;}
		}
	}

}
