using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpSequence.
	/// </summary>
	internal class SnmpSequence : SnmpBase 
	{
		/// <summary>
		/// Required storage for snmpobject.
		/// </summary>
		private SnmpBaseCollection members;
		/// <summary>
		/// Intializes a new instance of the SnmpSequence class.
		/// </summary>
		public SnmpSequence()
		{
			members = new SnmpBaseCollection();
		}
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public override void AnalyseBuffer(ref byte[] buffer)
		{
			// Check if it is the object type --- Sequence(48)
			if (buffer[0] != (byte)EnumBERTag.sb_sequence)
				throw new System.ApplicationException("Snmp Sequence Error");

			members.Clear();

			ByteArray.DecreaseByteArray(ref buffer, 1);

			bool indefinate = false;
			uint j = SnmpLength.Resolve(ref buffer);
			byte[] temp = null;
			if (j > 0)
			{
				temp = ByteArray.DecreaseByteArray(ref buffer, (int)j);
			}
			else if (SnmpLength.Indefinate)
			{
				temp = ByteArray.DecreaseByteArray(ref buffer, buffer.Length);
				indefinate = true;
			}
			else
			{
				// zero length: SnmpLength.Resolve has already taken the length byte
				return;
			}

			if (temp == null)
				throw new System.ApplicationException("Snmp Sequence Error");

			byte[] member;
			byte type = 0;
			member = new byte[temp.Length];
			Array.Copy(temp, 0, member, 0, temp.Length);

			while(member.Length > 0)
			{
				type = member[0];
				if (indefinate && type == 0)
				{
					ByteArray.DecreaseByteArray(ref member, 2);
					break;
				}
				SnmpBase sb_temp = Decoder.FindObjectByType(type);
				if (sb_temp!= null)
				{
					sb_temp.AnalyseBuffer(ref member);
					// add except zero object
					if (!sb_temp.GetType().Equals(typeof(SnmpZero)))
						members.Add(sb_temp);
				}
				else
				{
					throw new System.ApplicationException("Unknown Snmp Type: " +type.ToString("X"));
				}
			}
			if (indefinate && type == 0)
			{
				buffer = new byte[member.Length];
				Array.Copy(member,0, buffer, 0, member.Length);
				ByteArray.DecreaseByteArray(ref member, member.Length);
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
			foreach (SnmpBase sb_object in members)
			{
				buffer.Write(sb_object.ToByteArray(), 0, sb_object.ToByteArray().Length);
				tmpoffset += sb_object.ToByteArray().Length;
			}
			byte[] buffer1 = new byte[1 + SnmpLength.Resolve((uint)tmpoffset).Length + tmpoffset];
            buffer1[0] = (byte)EnumBERTag.sb_sequence;
            Array.Copy(SnmpLength.Resolve((uint)tmpoffset), 0, buffer1, 1, SnmpLength.Resolve((uint)tmpoffset).Length);
            Array.Copy(buffer.GetBuffer(), 0, buffer1, 1 + SnmpLength.Resolve((uint)tmpoffset).Length, tmpoffset);
            return buffer1;
		}

		/// <summary>
		/// Gets all snmpobjects in this class.
		/// </summary>
		public SnmpBaseCollection SnmpObjects
		{
			get
			{
				return members;
			}
		}

	}
}
