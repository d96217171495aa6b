/*
 * Decodes a buffer of back-to-back BER values into a list of objects. AnalyseBuffer clears the
 * list and reads the tag byte at the front of the buffer. FindObjectByType returns a new object of
 * the matching class, and that object removes its own bytes from the shared buffer; this repeats
 * until the buffer is empty. Each object created here keeps a reference to this decoder.
 * Sequences, sets and PDUs use that reference to build their nested members the same way. An
 * unknown tag throws.
 */
using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpDecoder.
	/// </summary>
	internal class SnmpDecoder
	{
		/// <summary>
		/// The storage for snmpobject
		/// </summary>
		private SnmpBaseCollection members ;
		/// <summary>
		/// Intializes a new instance of the SnmpDecoder class.
		/// </summary>
		internal SnmpDecoder()
		{
			members = new SnmpBaseCollection();
		}

		/// <summary>
		/// Find the object by the input type.
		/// </summary>
		/// <param name="datatype"></param>
		/// <returns></returns>
		internal SnmpBase FindObjectByType(uint datatype)
		{
			SnmpBase type = null;
			switch(datatype)
			{
					// SNMP Primitive
				case (uint)EnumBERTag.sb_integer:
					type = new SnmpInteger();
					break;
				case  (uint)EnumBERTag.sb_null:
					type = new SnmpNull();
					break;
				case  (uint)EnumBERTag.sb_object_identifier:
					type = new SnmpObjectIdentifier();
					break;
				case  (uint)EnumBERTag.sb_octetstring:
					type = new SnmpOctetString();
					break;
				case  (uint)EnumBERTag.sb_sequence:
					type = new SnmpSequence();
					break;
				case  (uint)EnumBERTag.sb_set_of:
					type = new SnmpSetOf();
					break;
					// Derived SMIv1 Types
				case  0x00: // Primitive NULL Type.
					// Tag 0 yields an SnmpZero, which consumes one byte and serializes to null;
					// SnmpSequence and SnmpSetOf decode it but leave it out of their members.
					type = new SnmpZero();
					break;
				case  (uint)EnumBERTag.sb_counter32:
					type = new SnmpCounter32();
					break;
				case  (uint)EnumBERTag.sb_gauge32:
					type = new SnmpGauge32();
					break;
				case  (uint)EnumBERTag.sb_timeticks:
					type = new SnmpTimerTicks();
					break;
				case  (uint)EnumBERTag.sb_ipaddress:
					type = new SnmpIPAddress();
					break;
					// Other Application Types
				case  (uint)EnumBERTag.sb_opaque:
					type = new SnmpOpaque();
					break;
				case  (uint)EnumBERTag.sb_nsap:
					type = new SnmpNsap();
					break;
				case  (uint)EnumBERTag.sb_counter64:
					type = new SnmpCounter64();
					break;
				case  (uint)EnumBERTag.sb_unsigned32:
					type = new SnmpUnsignedInteger();
					break;
				case  (uint)EnumBERTag.sb_endofmibview:
					type = new SnmpEndOfMibView();
					break;
				case  (uint)EnumBERTag.sb_nosuchinstance:
					type = new SnmpNoSuchInstance();
					break;
				case  (uint)EnumBERTag.sb_nosuchobject:
					type = new SnmpNoSuchObject();
					break;
					// SNMP PDU Types
				case  (uint)EnumBERTag.sb_get_bulk_request:
					type = new SnmpGetBulkPDU();
					break;
				case  (uint)EnumBERTag.sb_getnext_request:
					type = new SnmpGetNextPDU();
					break;
				case  (uint)EnumBERTag.sb_get_request:
					type = new SnmpGetPDU();
					break;
				case  (uint)EnumBERTag.sb_inform_request:
					type = new SnmpInformPDU();
					break;
				case  (uint)EnumBERTag.sb_report:
					type = new SnmpReportPDU();
					break;
				case  (uint)EnumBERTag.sb_response:
					type = new SnmpResponsePDU();
					break;
				case  (uint)EnumBERTag.sb_set_request:
					type = new SnmpSetPDU();
					break;
				case  (uint)EnumBERTag.sb_trapv1:
					type = new SnmpTrapVersion1PDU();
					break;
				case  (uint)EnumBERTag.sb_trapv2:
					type = new SnmpTrapVersion2PDU();
					break;
					// Unknown Type
				default:
					throw new System.ApplicationException("Can't find type " + datatype.ToString("X") + " object.");
			}
			// Nested containers call FindObjectByType through this reference, so an object made
			// with a plain constructor has a null Decoder and cannot decode members.
			type.Decoder = this;
			return type;
		}
		/// <summary>
		/// Analyse Buffer
		/// </summary>
		/// <param name="buffer"></param>
		internal void AnalyseBuffer(ref byte[] buffer)
		{
			byte type = 0;
			SnmpBase obj = null;

			// Clearing first makes each call replace the previous results, and SnmpObjects returns
			// this same collection instance.
			members.Clear();

			while(buffer.Length > 0)
			{
				type = buffer[0];
				obj = FindObjectByType(type);
				if (obj!= null)
				{
					// The object strips its tag, length and content from buffer through the ref
					// parameter, and the loop only moves forward through that consumption.
					obj.AnalyseBuffer(ref buffer);
					members.Add(obj);
				}
			}
		}

		/// <summary>
		/// Gets the list of the snmpobject.
		/// </summary>
		internal SnmpBaseCollection SnmpObjects
		{
			get
			{
				return members;
			}
		}
	}
}
