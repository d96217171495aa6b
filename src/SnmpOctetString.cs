using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpOctetString.
	/// </summary>
	internal class SnmpOctetString : SnmpBase
	{
		/// <summary>
		/// The storage for octet string.
		/// </summary>
		private byte[] moctetstring;
		/// <summary>
		/// Intializes a new instance of the SnmpOctetString class.
		/// </summary>
		public SnmpOctetString()
		{
			moctetstring = null;
		}
		/// <summary>
		/// Intializes a new instance of the SnmpOctetString class that contains byte array data.
		/// </summary>
		/// <param name="octetstring"></param>
		public SnmpOctetString(byte[] octetstring)
		{
			moctetstring = octetstring;
		}
		/// <summary>
		/// Intializes a new instance of the SnmpOctetString class that contains string data.
		/// </summary>
		/// <param name="octetstring"></param>
		public SnmpOctetString(string octetstring):this(System.Text.Encoding.Default.GetBytes(octetstring))
		{}
		/// <summary>
		/// Resolve the input byte array to the snmp object.
		/// </summary>
		/// <param name="buffer"></param>
		public override void AnalyseBuffer(ref byte[] buffer)
		{
			// Check if it is the object type --- OCTET STRING
			if (buffer[0] != (byte)EnumBERTag.sb_octetstring)
				throw new System.ApplicationException("Oct String Error");
			// delete first byte
			ByteArray.DecreaseByteArray(ref buffer, 1);
			uint length = SnmpLength.Resolve(ref buffer);
			byte[] temp = ByteArray.DecreaseByteArray(ref buffer, (int)length);
			if (temp == null)
				temp = new byte[0];
			moctetstring = temp;
		}

		/// <summary>
		/// Convert this snmp object to the byte array.
		/// </summary>
		/// <returns></returns>
		public override byte[]  ToByteArray()
		{
			// The tag, at most five length bytes, and the string.
			byte[] buffer = new byte[6 + (moctetstring == null ? 0 : moctetstring.Length)];
			buffer[0] = (byte)EnumBERTag.sb_octetstring;
			int offset=1;
			if(moctetstring != null)
			{
				Array.Copy(SnmpLength.Resolve((uint)moctetstring.Length), 0, buffer, offset, SnmpLength.Resolve((uint)moctetstring.Length).Length);
				offset+=SnmpLength.Resolve((uint)moctetstring.Length).Length;
				if(moctetstring.Length>0)
				{
					Array.Copy(moctetstring,0,buffer,offset,moctetstring.Length);	
					offset+=moctetstring.Length;
				}
			}else
			{
				buffer[offset++]=0;
			}
			byte[] ret = new byte[offset];
			Array.Copy(buffer, 0, ret, 0, offset);
			return ret;
		}

		/// <summary>
		/// Gets the string that contains in this class.
		/// </summary>
		public string Data
		{
			get
			{
				string ret = "";
				if(moctetstring != null)
				{
					ret = System.Text.Encoding.Default.GetString(moctetstring);
				}
				return ret;
			}
		}
		/// <summary>
		/// Gets and sets the storage for byte array.
		/// </summary>
		public byte[] VArray
		{
			get
			{
				return moctetstring;
			}
			set
			{
				moctetstring = value;
			}
		}
	}
}
