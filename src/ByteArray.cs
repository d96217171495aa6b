/*
 * Splits a byte buffer in place: returns its first size bytes and replaces the caller's buffer
 * with the rest, or returns null and leaves it unchanged when size is negative or too large.
 */
using System;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for ByteArray.
	/// </summary>
	internal class ByteArray
	{
		public static byte[] DecreaseByteArray(ref byte[] buffer,int size)
		{
			if (size < 0 || buffer.Length < size)
				return null;
			byte[] ret_array = new byte[size];
			//1.截取头结点
			Array.Copy(buffer, 0, ret_array, 0, size);
			//2.截取剩余的结点
			byte[] newbuffer = new byte[buffer.Length - size];
			Array.Copy(buffer, size, newbuffer, 0, buffer.Length - size);
			buffer = newbuffer;
			return ret_array;
		}
	}
}
