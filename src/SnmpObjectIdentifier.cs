/*
 * Holds an object identifier as a dotted string and converts it to and from BER. AnalyseBuffer
 * checks the tag, reads the length and cuts out exactly that many content bytes. It then decodes
 * them with ParseSubId, splitting the first value into two arcs by 40. ToByteArray reverses this:
 * it packs the first two arcs into one value, encodes each value with GetSubIdBytes and prefixes
 * the tag and the SnmpLength bytes.
 */
using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpObjectIdentifier.
	/// </summary>
	internal class SnmpObjectIdentifier : SnmpBase
	{
		/// <summary>
		/// The object identifier string;
		/// </summary>
		private string mobjectidentifier;

		/// <summary>
		/// Intializes a new instance of the SnmpObjectIdentifier class.
		/// </summary>
		public SnmpObjectIdentifier()
		{
			mobjectidentifier = "";
		}
		/// <summary>
		/// Intializes a new instance of the SnmpObjectIdentifier class that contains object identifier.
		/// </summary>
		/// <param name="objectidentifier">object identifier</param>
		public SnmpObjectIdentifier(string objectidentifier)
		{
			mobjectidentifier = "";
			if (objectidentifier != null)
			{
				mobjectidentifier = objectidentifier;
			}
		}
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public override void AnalyseBuffer(ref byte[] buffer)
		{
			string temp = "";
			uint uint_temp;
			uint offset;
			byte[] temp_array;

			if(buffer[0] != (byte)EnumBERTag.sb_object_identifier)
				throw new System.ApplicationException("Snmp Object Identifier error");

			ByteArray.DecreaseByteArray(ref buffer, 1);

			uint length = SnmpLength.Resolve(ref buffer);

			// DecreaseByteArray returns null when the declared length exceeds what remains, which
			// is turned into the exception below.
			temp_array = ByteArray.DecreaseByteArray(ref buffer, (int)length);
			if (temp_array == null)
				throw new System.ApplicationException("Snmp Object Identifier error");
			byte[] oi = new byte[length];
			Array.Copy(temp_array, 0, oi, 0, (int)length);
			uint_temp = ParseSubId(ref oi);

			// The first value holds first*40+second; for example, 43 gives offset 3 and first arc
			// 1, so the string starts "1.3".
			offset = uint_temp % 40;
			uint_temp = (uint_temp - offset) / 40;
			temp += uint_temp.ToString();
			temp += ".";
			uint_temp = offset;
			temp += uint_temp.ToString();

			while(oi.Length > 0)
			{
				uint_temp = ParseSubId(ref oi);
				temp += ".";
				temp += uint_temp.ToString();
			}
			mobjectidentifier = temp;
		}
		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public override byte[]  ToByteArray()
		{
			byte[] buffer=new byte[2000];
			int offset=0;
			char[] v= new char[1]{'.'};
			string[] vars  = this.mobjectidentifier.Split(v);
			// With two or more arcs the first two are combined; for example, "1.3.6" encodes 43,
			// then 6.
			if (vars.Length>1)
			{
				uint value;
				value = uint.Parse(vars[0]);
				value *= 40;
				value += uint.Parse(vars[1]);
				Array.Copy(GetSubIdBytes(value),0,buffer,offset,GetSubIdBytes(value).Length);
				offset+=GetSubIdBytes(value).Length;

				for(int i=2;i<vars.Length;i++)
				{
					value=uint.Parse(vars[i]);
					Array.Copy(GetSubIdBytes(value),0,buffer,offset,GetSubIdBytes(value).Length);
					offset+=GetSubIdBytes(value).Length;
				}
				
			}else if (this.mobjectidentifier.Length > 0)
			{
				// A single arc is encoded as arc*40, as if the second arc were zero; an empty
				// string yields only the tag and a zero length.
				uint value;
				value=uint.Parse(vars[0]);
				value*=40;
				Array.Copy(GetSubIdBytes(value),0,buffer,offset,GetSubIdBytes(value).Length);
				offset+=GetSubIdBytes(value).Length;
			}
			
			byte[] buffer1 = new byte[1 + SnmpLength.Resolve((uint)offset).Length + offset];
            buffer1[0] = (byte)EnumBERTag.sb_object_identifier;
            Array.Copy(SnmpLength.Resolve((uint)offset), 0, buffer1, 1, SnmpLength.Resolve((uint)offset).Length);
            Array.Copy(buffer, 0, buffer1, 1 + SnmpLength.Resolve((uint)offset).Length, offset);
            return buffer1;
		}

		private byte[] GetSubIdBytes(uint subid)
		{
			uint value=subid;
			byte[] buffer = new byte[2000];
			int offset=0;

			// Encodes in base 128, lowest seven-bit group first, with 0x80 set on every group but
			// the lowest, then reverses the bytes; for example, 300 gives 2C, 82, reversed to 82
			// 2C.
			buffer[offset++] = (byte)(0x000000FF & ((value & 0x7F)));
			while ((value = value >> 7) > 0)
			{
				buffer[offset++] = (byte)(0x000000FF & ((value & 0x7F) | 0x80));
			}
			byte[] r = new byte[offset];
			Array.Copy(buffer, 0, r, 0, offset);
			Array.Reverse(r, 0, r.Length);
			return r;
		}

		private uint ParseSubId(ref byte[] buffer)
		{
			uint result;
			byte current;
			current = ByteArray.DecreaseByteArray(ref buffer, 1)[0];
			// Keeps reading while the previous byte had 0x80 set and shifts seven bits each time;
			// for example, 82 2C gives 2<<7|44 = 300.
			result = (uint) current & 0x7F;
			while ((current & 0x80) > 0)
			{
				current = ByteArray.DecreaseByteArray(ref buffer, 1)[0];
				result <<= 7;
				result |= (uint) current & 0x7F;
			}
			return result;
		}
		/// <summary>
		/// Gets the object ienitifier that contains in this class.
		/// </summary>
		public string Data
		{
			get
			{
				return mobjectidentifier;
			}
		}
	}
}
