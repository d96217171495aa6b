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
				case 0x02:
					type = new SnmpInteger();
					break;
				case  0x05:
					type = new SnmpNull();
					break;
				case  0x06:
					type = new SnmpObjectIdentifier();
					break;
				case  0x04:
					type = new SnmpOctetString();
					break;
				case  0x30:
					type = new SnmpSequence();
					break;
				case  0x31:
					type = new SnmpSetOf();
					break;
					// Derived SMIv1 Types
				case  0x00: // Primitive NULL Type.
					type = new SnmpZero();
					break;
				case  0x41:
					type = new SnmpCounter32();
					break;
				case  0x42:
					type = new SnmpGauge32();
					break;
				case  0x43:
					type = new SnmpTimerTicks();
					break;
				case  0x40:
					type = new SnmpIPAddress();
					break;
					// Other Application Types
				case  0x44:
					type = new SnmpOpaque();
					break;
				case  0x45:
					type = new SnmpNsap();
					break;
				case  0x46:
					type = new SnmpCounter64();
					break;
				case  0x47:
					type = new SnmpUnsignedInteger();
					break;
				case  0x82:
					type = new SnmpEndOfMibView();
					break;
				case  0x81:
					type = new SnmpNoSuchInstance();
					break;
				case  0x80:
					type = new SnmpNoSuchObject();
					break;
					// SNMP PDU Types
				case  0xA5:
					type = new SnmpGetBulkPDU();
					break;
				case  0xA1:
					type = new SnmpGetNextPDU();
					break;
				case  0xA0:
					type = new SnmpGetPDU();
					break;
				case  0xA6:
					type = new SnmpInformPDU();
					break;
				case  0xA8:
					type = new SnmpReportPDU();
					break;
				case  0xA2:
					type = new SnmpResponsePDU();
					break;
				case  0xA3:
					type = new SnmpSetPDU();
					break;
				case  0xA4:
					type = new SnmpTrapVersion1PDU();
					break;
				case  0xA7:
					type = new SnmpTrapVersion2PDU();
					break;
					// Unknown Type
				default:
					throw new System.ApplicationException("Can't find type " + datatype.ToString("X") + " object.");
			}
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

			members.Clear();

			while(buffer.Length > 0)
			{
				type = buffer[0];
				obj = FindObjectByType(type);
				if (obj!= null)
				{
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
