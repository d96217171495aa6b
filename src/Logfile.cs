using System.IO;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for Logfile.
	/// </summary>
	internal class Logfile
	{
		static string filename = "debug.log";
		static FileStream filestream = null;
		/// <summary>
		/// Intializes a new instance of the Logfile class.
		/// </summary>
		public Logfile()
		{
		}

		/// <summary>
		/// Writes a log message.
		/// </summary>
		/// <param name="msg"></param>
		public static void Writelog(string msg)
		{
			// The first write in a process truncates the file. The stream is never reset to null,
			// so later writes reopen the file and append.
			if (filestream == null)
			{
				filestream = new FileStream(filename, FileMode.Create, FileAccess.Write);
			}
			else
			{
				filestream = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Write);
			}
			// Moves to the end so that an existing file is appended to, not overwritten.
			filestream.Position = filestream.Length;
			byte[] data = System.Text.Encoding.Default.GetBytes(msg);
			filestream.Write(data, 0, data.Length);
			filestream.Close();
		}
		/// <summary>
		/// Gets or sets the name of the log file.
		/// </summary>
		public static string FileName
		{
			get 
			{
				return filename;
			}
			set
			{
				if (value != "")
				{
					filename = value;
				}
				else
				{
					filename = "debug.log";
				}
			}
		}
		/// <summary>
		/// Prepaes the string before write to the file.
		/// </summary>
		/// <param name="buffer"></param>
		/// <returns></returns>
		public static string PrepareString(byte[] buffer)
		{
			string ret = "";
			if (buffer != null)
			{
				int tmpcount = buffer.Length;
				int offset = 0;
				int i = 0;
				int j = 0;
				while( i < tmpcount )
				{
					if ((tmpcount-i) < 16)
					{
						j = (tmpcount-i);
					}
					else
					{
						j = 16;
					}
					// Each line is a six-digit hex offset, then 16 hex columns (padded when
					// short), then the characters. For example, 20 bytes give two lines, the
					// second at offset 000010 with 4 bytes.
					ret += offset.ToString("X6");
					ret += "  ";
					for(int k = 0;k < 16;k++)
					{
						if (k < j)
						{
							ret += buffer[i+k].ToString("X2");
						}
						else
						{
							ret += "  ";
						}
						ret += " ";
					}
					ret += " ";
					for(int k = 0;k < j;k++)
					{
						// Bytes 32 and below, including space, print as dots.
						if (buffer[i+k] > 32)
							ret += ((char)buffer[i+k]).ToString();
						else
							ret += ".";
					}

					ret += "\r\n";
					i += j;
					offset += 16;
				}
			}
			return ret+"\r\n";
		}
	}
}
