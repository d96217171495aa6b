/*
 * Splits a MIB text stream into string tokens kept in the collection's inner list, and lets
 * callers read, insert, copy and remove tokens by position. Process reads the stream line by line,
 * cuts "--" comments, then walks each line one character at a time using an in-string flag and a
 * colon state. Quoted strings, the "::=" operator and bracket or punctuation characters become
 * tokens of their own. The string flag and the buffer carry over from line to line, so a quoted
 * string that spans lines becomes one token.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;

namespace SnmpSource.Mib
{
	internal class Tokenizer : CollectionBase
	{
		internal Tokenizer()
		{

		}
		
		internal void Add(string token)
		{
			InnerList.Add(token);
		}
		internal void CopyRange(string[] buffer, int index, int count)
		{
			// Copies count tokens, starting at index, into buffer from its position 0, so buffer
			// must hold at least count entries.
			InnerList.CopyTo(index, buffer, 0, count);
		}
		internal void Insert(int index, string token)
		{
			InnerList.Insert(index, token);
		}
		internal void Process(Stream stream)
		{
			StreamReader reader = new StreamReader(stream);

			int firstccom=-1;
			int index=0;
			string lineLast="";
			StringBuilder buffer=new StringBuilder();
			bool inString=false;
			int state=0;
			while((lineLast=reader.ReadLine())!=null)
			{
				if(lineLast.Length>0)
				{
					lineLast=lineLast.Trim();
					// A "--" is treated as a comment only when an even number of quotes precedes
					// it, so a "--" inside a string on this line is kept, while one after a closed
					// string cuts the line.
					firstccom=lineLast.IndexOf("--");
					if(firstccom!=-1 && inString==false)
					{
						// Splitting on '"' gives one more piece than there are quotes, so cp
						// counts the quotes before "--"; for `a "x--y"` the prefix `a "x` gives
						// cp=1, which is odd, so the line is kept whole.
						int cp=lineLast.Substring(0,firstccom).Split('"').Length-1;
						if(cp%2==0)
						{
							lineLast=lineLast.Substring(0,firstccom);
						}
					}

					if(lineLast.Length>0)
					{
						index=0;
						while(index<lineLast.Length)
						{
							if(lineLast[index]=='"')
							{
								if(inString==true)	// String is closed
								{
									// The closing quote goes into the token, so string tokens keep
									// both quotes.
									buffer.Append(lineLast[index]);
									inString=false;
									if(buffer.Length>0)
									{
										InnerList.Add(buffer.ToString());
										buffer.Length=0;
									}
								}
								else
								{
									// The opening quote does not flush the buffer, so `abc"x"`
									// becomes the single token `abc"x"`.
									buffer.Append(lineLast[index]);
									inString=true;
								}
							}
							else if(inString==true)
							{
								buffer.Append(lineLast[index],1);
							}
							else if(state!=0)
							{
								// State 1 means one ':' was seen and state 2 means "::"; only a
								// following '=' makes the "::=" token, otherwise the held colons
								// go back into the buffer and the current character is read again.
								if(state==1 && lineLast[index]==':')
								{
									state=2;
								}
								else if(state==2 && lineLast[index]=='=')
								{
									// Any pending text is flushed first, so "x::=" yields "x" and
									// then "::=".
									if(buffer.Length>0)
									{
										InnerList.Add(buffer.ToString());
										buffer.Length=0;
									}
									InnerList.Add("::=");
									state=0;
								}
								else
								{
									if(state==1)
									{
										buffer.Append(":");
									}
									else
									{
										buffer.Append("::");
									}
									state=0;
									// Skipping index++ makes the same character go through state 0
									// again; for "a:b", 'b' first restores ":" and is then
									// appended, giving "a:b".
									continue;
								}
							}
							else if(lineLast[index]==':')
							{
								// podría ser :: estado 2
								state=1;
							}
							else if(lineLast[index]==' ' || lineLast[index]=='\t')
							{
								if(buffer.Length>0)
								{
									InnerList.Add(buffer.ToString());
									buffer.Length=0;
								}
							}
							else if(lineLast[index]=='(' || lineLast[index]==')' || lineLast[index]==',' || lineLast[index]==';' || lineLast[index]=='{' || lineLast[index]=='}' || lineLast[index]=='[' || lineLast[index]==']')
							{
								if(buffer.Length>0)
								{
									InnerList.Add(buffer.ToString());
									buffer.Length=0;
								}
								InnerList.Add(new string(lineLast[index],1));
							}
							else
							{
								buffer.Append(lineLast[index]);
							}
							index++;
						}


						// Outside a string, the end of a line ends the current token.
						if(inString==false && buffer.Length>0)
						{
							InnerList.Add(buffer.ToString());
							buffer.Length=0;
						}
						else if(inString==true && buffer.Length>0)
						{
							// Inside an open string, each line break becomes one space in the
							// token.
							buffer.Append(" ");
						}
					}
				}
			}
			// Closing the reader also closes the caller's stream.
			reader.Close();
		}
		internal void Remove(int index)
		{
			InnerList.RemoveAt(index);
		}
		internal void RemoveRange(int index, int count)
		{
			InnerList.RemoveRange(index, count);
		}
		internal string this[int index]
		{
			get { return (string)InnerList[index]; }
			set { InnerList[index]=value; }
		}
	}
}
