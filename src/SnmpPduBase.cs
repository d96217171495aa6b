using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpPduBase.
	/// </summary>
	internal class SnmpPduBase : SnmpBase
	{
		/// <summary>
		/// The required storage of snmpobject.
		/// </summary>
		private SnmpBaseCollection members;

        /// <summary>
        /// Intializes a new instance of the SnmpPduBase class.
        /// </summary>
        public SnmpPduBase()
        {
            members = new SnmpBaseCollection();
        }

		/// <summary>
		/// tag of the bertype
		/// </summary>
		protected byte bertag;

		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public override void AnalyseBuffer(ref byte[] buffer)
		{
			if (buffer[0] == bertag)
			{
				ByteArray.DecreaseByteArray(ref buffer, 1);
				members.Clear();
				uint length = SnmpLength.Resolve(ref buffer);
				byte[] temp = ByteArray.DecreaseByteArray(ref buffer, (int)length);
				if (temp == null)
					throw new System.ApplicationException("Snmp Type Mismatch");
				byte[] member = new byte[temp.Length];
				Array.Copy(temp, 0, member, 0, temp.Length);
				byte type = 0;
				while(member.Length > 0)
				{
					type = member[0];
					SnmpBase sb_temp = Decoder.FindObjectByType(type);
					if (sb_temp != null)
					{
						sb_temp.AnalyseBuffer(ref member);
						members.Add(sb_temp);
					}
					else
					{
						throw new System.ApplicationException("Unknow Number: " + type.ToString("X"));
					}
				}
			}
			else
			{
				throw new System.ApplicationException("Snmp Type Mismatch");
			}
		}
		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public override byte[]  ToByteArray()
		{
			System.IO.MemoryStream buffer = new System.IO.MemoryStream();
			int tmpoffset=0;
			foreach (SnmpBase obj in members)
			{
				buffer.Write(obj.ToByteArray(), 0, obj.ToByteArray().Length);
				tmpoffset += obj.ToByteArray().Length;
			}
			byte[] buffer1 = new byte[1 + SnmpLength.Resolve((uint)tmpoffset).Length + tmpoffset];
			buffer1[0] = bertag;
			Array.Copy(SnmpLength.Resolve((uint)tmpoffset), 0, buffer1, 1, SnmpLength.Resolve((uint)tmpoffset).Length);
			Array.Copy(buffer.GetBuffer(), 0, buffer1, 1 + SnmpLength.Resolve((uint)tmpoffset).Length, tmpoffset);
			return buffer1;
		}

		/// <summary>
		/// Gets the snmpobjects in this class.
		/// </summary>
		public SnmpBaseCollection SnmpObjects 
		{
			get 
			{
				return members;
			}
		}

		public EnumPduType PduType
		{
			get
			{
				return (EnumPduType)bertag;
			}
			set
			{
				bertag = (byte)value;
			}
		}
	}
}
