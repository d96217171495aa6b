namespace SnmpSource.Mib
{
	using System;
	internal class Parser
	{
		public T1 T1;
		internal Elements Elements;
		private bool _foundmib;
		internal Parser()
		{
			T1 = new T1();
			_foundmib = false;
			Elements = new Elements();
            MibName = "";
		}

		internal string MibName;
		// Parse the Stream or File
		internal void Parse(System.IO.Stream stream)
		{
			// Order matters: Pass1 joins two-word keywords that Pass3 matches, Pass2 strips the
			// module header so Pass3 sees only body tokens, and Pass4 picks up the "::="
			// assignments that Pass3 left behind.
			T1.Process(stream);
			Pass1();
			Pass2();
			Pass3();
			Pass4();
		}
	
		internal void Parse(string filename)
		{
			// The stream is closed even when parsing throws.
			System.IO.FileStream f = new System.IO.FileStream(filename, System.IO.FileMode.Open,System.IO.FileAccess.Read);
			try
			{
				Parse(f);
			}
			finally
			{
				f.Close();
			}
		}

		private bool IsMibObjTypeName(string strInput)
		{
			// Every entry is wrapped in '|' so IndexOf matches whole names only, e.g. "TYPE"
			// becomes "|TYPE|" and does not hit inside "|TRAP-TYPE|".
			string strConst = "|"+
				"NOTIFICATION-GROUP"+"|"+
				"TRAP-TYPE"+"|"+
				"IMPORTS"+"|"+
				"EXPORTS"+"|"+
				"OBJECT-TYPE"+"|"+
				"MACRO"+"|"+
				"OBJECT IDENTIFIER"+"|"+
				"OBJECT-GROUP"+"|"+
				"OBJECT-IDENTITY"+"|"+
				"MODULE-IDENTITY"+"|"+
				"MODULE-COMPLIANCE"+"|"+
				"NOTIFICATION-TYPE"+"|";
			// An input containing '|' could match across two entries; the match is
			// case-insensitive because of ToUpper.
			strInput = "|"+strInput.ToUpper()+"|"; // formatting with '|'
			if (strConst.IndexOf(strInput) != -1)
				return true;
			return false;
		}

		private MibObjType GetMibObjTypeID(string typeName)
		{
			switch(typeName.ToUpper())
			{
				case "EXPORTS":
					return (MibObjType.Exports);
				case "MACRO":
					return (MibObjType.Macro);
				case "OBJECT-GROUP":
					return (MibObjType.ObjectGroup);
				case "OBJECT IDENTIFIER":
					return (MibObjType.ObjectIdentifier);
				case "OBJECT-TYPE":
					return (MibObjType.ObjectType);
				case "MODULE-IDENTITY":
					return (MibObjType.ModuleIdentity);
				case "OBJECT-IDENTITY":
					return (MibObjType.ObjectIdentity);
				case "NOTIFICATION-TYPE":
					return (MibObjType.NotificationType);
				case "MODULE-COMPLIANCE":
					return (MibObjType.ModuleCompliance);
				case "NOTIFICATION-GROUP":
					return (MibObjType.NotificationGroup);
				case "TRAP-TYPE":
					return (MibObjType.TrapType);
				case "IMPORTS":
					return (MibObjType.Imports);
			}
			return (MibObjType.Unknown);
		}

		/// <summary>
		/// Merges keyword pairs into one token, e.g. "OBJECT","IDENTIFIER" becomes "OBJECT
		/// IDENTIFIER", so later passes can compare single tokens. count is decremented with each
		/// removal to stay in step with T1.
		/// </summary>
		private void Pass1()
		{
			int i = 0;
			int count = T1.Count;
			for(i=0;i<count;i++)
			{
				if (T1[i].ToUpper().Equals("OBJECT")) 
				{
					if ((i+1) < count)
					{
						if (T1[i+1].ToUpper().Equals("IDENTIFIER")) 
						{
							T1[i]="OBJECT IDENTIFIER";
							T1.Remove(i+1);
							count--;
						}
					}
				}
				else if (T1[i].ToUpper().Equals("OCTET"))
				{
					if ((i+1) < count)
					{
						if (T1[i+1].ToUpper().Equals("STRING")) 
						{
							T1[i]="OCTET STRING";
							T1.Remove(i+1);
							count--;
						}
					}
				}
				else if (T1[i].ToUpper().Equals("TYPE"))
				{
					if ((i+1) < count)
					{
						if (T1[i+1].ToUpper().Equals("NOTATION")) 
						{
							T1[i]="TYPE NOTATION";
							T1.Remove(i+1);
							count--;
						}
					}
				}
				else if (T1[i].ToUpper().Equals("VALUE"))
				{
					if ((i+1) < count)
					{
						if (T1[i+1].ToUpper().Equals("NOTATION")) 
						{
							T1[i]="VALUE NOTATION";
							T1.Remove(i+1);
							count--;
						}
					}
				}
			}
		}

		private void Pass2()
		{
			int i = 0;
			int count = T1.Count;
			for(i=0;i<count;i++)
			{
				// Only the first "DEFINITIONS" counts; the loop breaks after it, so later
				// occurrences stay in the token list.
				if (!_foundmib && T1[i].ToUpper().Equals("DEFINITIONS"))
				{
					// When "DEFINITIONS" is the first token there is no module name; MibName stays
					// empty and nothing before it is removed.
					if (i>0)
					{
						MibName = T1[i-1];
						T1.RemoveRange(0,i+1);
						count = T1.Count;
						i = 0;
					}
					_foundmib = true;
					if (T1.Count>1)
					{
						// With i reset to 0 this checks the two tokens right after "DEFINITIONS"
						// for "::= BEGIN"; the trailing "END" is dropped only when that header was
						// found.
						if ((T1[i].Equals("::="))&&
							(T1[i+1].ToUpper().Equals("BEGIN")))
						{
							T1.RemoveRange(0,2);
							count = T1.Count;
							i = 0;
							if (T1.Count>1)
							{
								if ((T1[T1.Count-1].ToUpper().Equals("END"))) 
								{
									T1.Remove(T1.Count-1);
									count--;
								}
							}
						}
					}
					break;
				}
			}
		}

		private void Pass3()
		{
			int i = 0;
			int count = T1.Count;
			Element e = null;

			bool isValid;
			for(i=0;i<count;i++)
			{
				if (IsMibObjTypeName(T1[i])) 
				{
					if ((i+1) < count)
					{
						// "X MACRO" is the declaration of a macro, not a use of one, so it gets no
						// Element here.
						if (T1[i+1].ToUpper().Equals("MACRO")) 
						{
							continue; // Ignore this element;
						}
					}
					e = new Element();
					e.MibObjType = GetMibObjTypeID(T1[i]);
					isValid = true;
					// "OBJECT IDENTIFIER" not followed by "::=" is a type reference inside another
					// definition, not a value assignment, and is skipped.
					if(e.MibObjType == MibObjType.ObjectIdentifier)
					{
						if(i + 1 < T1.Count)
						{
							if(!T1[i+1].Equals("::="))
							{
								isValid = false;
							}
						}
					}
					if(isValid)
					{
						// The token before the keyword is the entry's name; removing both leaves i
						// pointing where the name was, which is where content extraction starts.
						if (i != 0) 
						{
							e.Name = T1[i-1];
							T1.RemoveRange(i-1,2);
							i--;
							count -=2 ;
						}
						else
						{
							T1.Remove(i);
							count--;
						}
						string[] strContents = GetContents(e.MibObjType,T1,ref i);
						// When no terminator is found the entry is dropped, but its name and
						// keyword have already been removed from the token list.
						if (strContents != null)
						{
							count = T1.Count;
							e.Contents = strContents;
							Elements.Add(e);
							// The next definition now starts at i, so the loop looks at i again.
							i--;
						}
					}
				}
			}
		}

		private void Pass4()
		{
			int i = 0;
			int count = T1.Count;
			Element e = null;
			int rbegin = 0;
			int rend = 0;
			for(i=0;i<count;i++)
			{
				// Handles plain "name ::= ..." assignments not claimed by Pass3;
				// "TEXTUAL-CONVENTION" is consumed along with the name and "::=".
				if (T1[i].Equals("::=")) 
				{
					e = new Element();
					rbegin = i;
					rend = rbegin;
					if (i != 0)
					{
						e.Name = T1[i-1];
						rbegin = i-1;
					}
					if ((i+1) < count) 
					{
						if (T1[i+1].ToUpper().Equals("TEXTUAL-CONVENTION")) 
						{
							e.MibObjType = MibObjType.TextualConvention;
							rend = i+1;
						}
						else if(T1[i+1].ToUpper().Equals("{"))
						{
							e.MibObjType = MibObjType.ObjectIdentifier;
						}
					}
					i = rbegin;
					T1.RemoveRange(rbegin,rend-rbegin+1);
					
					e.Contents = NextEqualGetContents(T1,ref i);
					count = T1.Count;
					Elements.Add(e);
				}
			}
		}

		private string[] GetContents(MibObjType TypeID, T1 tokenizer, ref int index)
		{
			switch (TypeID )
			{
				case  MibObjType.Exports:
					return (SemiColonGetContents(T1,ref index));
				case  MibObjType.Imports:
					return (SemiColonGetContents(T1,ref index));
				case  MibObjType.Macro:
					return (BeginEndGetContents(T1,ref index));
				case  MibObjType.TrapType:
					return (EqualNumberGetContents(T1,ref index));
				case  MibObjType.ModuleCompliance:
					return (EqualBracketGetContents(T1,ref index));
				case  MibObjType.ModuleIdentity:
					return (EqualBracketGetContents(T1,ref index));
				case  MibObjType.NotificationGroup:
					return (EqualBracketGetContents(T1,ref index));
				case  MibObjType.NotificationType:
					return (EqualBracketGetContents(T1,ref index));
				case  MibObjType.ObjectGroup:
					return (EqualBracketGetContents(T1,ref index));
				case  MibObjType.ObjectIdentifier:
					return (EqualBracketGetContents(T1,ref index));
				case  MibObjType.ObjectIdentity:
					return (EqualBracketGetContents(T1,ref index));
				case  MibObjType.ObjectType:
					return (EqualBracketGetContents(T1,ref index));
				default:
				{
					break;
				}
			}
			return null;
		}
		
		private string[] SemiColonGetContents(T1 tokenizer, ref int index)
		{
			string[] str=null;
			int count = tokenizer.Count;
			for(int i=index;i<count;i++)
			{
				if (tokenizer[i].Equals(";")) 
				{
					str = new string[i-index+1];
					tokenizer.CopyRange(str,index,i-index+1);
					tokenizer.RemoveRange(index,i-index+1);
					break;
				}
			}
			return str;
		}

		private string[] BeginEndGetContents(T1 tokenizer, ref int index)
		{
			string[] str=null;
			int count = tokenizer.Count;
			for(int i=index;i<count;i++)
			{
				if (tokenizer[i].ToUpper().Equals("END")) 
				{
					str = new string[i-index+1];
					tokenizer.CopyRange(str,index,i-index+1);
					tokenizer.RemoveRange(index,i-index+1);
					break;
				}
			}
			return str;
		}

		/// <summary>
		/// Takes tokens through the first "}" after "::=", the closing brace of the value "{ parent
		/// n }".
		/// </summary>
		private string[] EqualBracketGetContents(T1 tokenizer, ref int index)
		{
			bool isReached = false;
			string[] str=null;
			int count = tokenizer.Count;
			for(int i=index;i<count;i++)
			{
				if (!isReached)
				{
					if (tokenizer[i].Equals("::=")) 
						isReached = true;
				}
				else
				{
					if (tokenizer[i].Equals("}")) 
					{
						str = new string[i-index+1];
						tokenizer.CopyRange(str,index,i-index+1);
						tokenizer.RemoveRange(index,i-index+1);
						break;
					}
				}
			}
			return str;
		}
		/// <summary>
		/// Takes everything through the single token after "::=", which is the trap number.
		/// </summary>
		private string[] EqualNumberGetContents(T1 tokenizer, ref int index)
		{
			bool isReached = false;
			string[] str=null;
			int count = tokenizer.Count;
			for(int i=index;i<count;i++)
			{
				if (!isReached)
				{
					if (tokenizer[i].Equals("::=")) 
						isReached = true;
				}
				else
				{
					str = new string[i-index+1];
					tokenizer.CopyRange(str,index,i-index+1);
					tokenizer.RemoveRange(index,i-index+1);
					break;
				}
			}
			return str;
		}
		/// <summary>
		/// Takes tokens up to the name before the next "::=", e.g. tokens [a b c Name ::=] from
		/// index 0 yield [a b c]; if no "::=" follows, everything to the end is taken.
		/// </summary>
		private string[] NextEqualGetContents(T1 tokenizer, ref int index)
		{
			string[] str = null;
			int count = tokenizer.Count;
			int i=0;
			for(i=index;i<count;i++)
			{
				if (tokenizer[i].Equals("::=")) 
				{
					// Steps back one so the name of the next assignment is left in place; with one
					// token or none before "::=" nothing steps back.
					if ((i-index)>1)
						i--;
					break;
				}
			}
			str = new string[i-index];
			tokenizer.CopyRange(str,index,i-index);
			tokenizer.RemoveRange(index,i-index);
			return str;
		}
	}
}
