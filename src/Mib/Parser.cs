/*
 * Turns a MIB module's text into a list of Element records by tokenizing it and then rewriting the
 * shared token list in four passes that must run in order. The first pass merges two-word keywords
 * into single tokens. The second records the module name and strips the module header and trailing
 * END. The third cuts out each definition introduced by a known keyword, together with its body,
 * and the fourth treats every remaining "::=" as a plain assignment. The tokens of each extracted
 * definition are removed from Tokenizer, so later passes see only what earlier passes left.
 */
namespace SnmpSource.Mib
{
	using System;
	internal class Parser
	{
		/// <summary>
		/// The token list that every pass reads and shrinks in place.
		/// </summary>
		public Tokenizer Tokenizer;
		/// <summary>
		/// Holds what Pass3 and then Pass4 extract, in the order found.
		/// </summary>
		internal Elements Elements;
		/// <summary>
		/// Set by the first DEFINITIONS seen and never reset, so a second Parse on the same
		/// instance skips header stripping.
		/// </summary>
		private bool _foundmib;
		internal Parser()
		{
			Tokenizer = new Tokenizer();
			_foundmib = false;
			Elements = new Elements();
            MibName = "";
		}

		/// <summary>
		/// The token just before DEFINITIONS; it stays empty when DEFINITIONS is missing or is the
		/// first token.
		/// </summary>
		internal string MibName;
		// Parse the Stream or File
		internal void Parse(System.IO.Stream stream)
		{
			// Pass3 matches "OBJECT IDENTIFIER" as one token, so Pass1 has to run first; Pass4
			// then sees only the assignments Pass3 did not claim.
			Tokenizer.Process(stream);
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
			// Both sides are wrapped in pipes so only whole entries match: "OBJECT" becomes
			// "|OBJECT|", which is absent even though "OBJECT-TYPE" contains OBJECT; ToUpper makes
			// the test case-insensitive.
			strInput = "|"+strInput.ToUpper()+"|"; // formatting with '|'
			if (strConst.IndexOf(strInput) != -1)
				return true;
			return false;
		}

		private MibObjType GetMibObjTypeID(string typeName)
		{
			// Names that match no case give MibObjType.Unknown, which GetContents turns into null.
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
		/// removal to stay in step with Tokenizer.
		/// </summary>
		private void Pass1()
		{
			int i = 0;
			int count = Tokenizer.Count;
			for(i=0;i<count;i++)
			{
				// For example, the tokens "x", "OBJECT", "IDENTIFIER", "::=" become "x", "OBJECT
				// IDENTIFIER", "::="; after a merge, i still moves on, so the merged token is not
				// tested again.
				if (Tokenizer[i].ToUpper().Equals("OBJECT")) 
				{
					if ((i+1) < count)
					{
						if (Tokenizer[i+1].ToUpper().Equals("IDENTIFIER")) 
						{
							Tokenizer[i]="OBJECT IDENTIFIER";
							Tokenizer.Remove(i+1);
							count--;
						}
					}
				}
				else if (Tokenizer[i].ToUpper().Equals("OCTET"))
				{
					if ((i+1) < count)
					{
						if (Tokenizer[i+1].ToUpper().Equals("STRING")) 
						{
							Tokenizer[i]="OCTET STRING";
							Tokenizer.Remove(i+1);
							count--;
						}
					}
				}
				else if (Tokenizer[i].ToUpper().Equals("TYPE"))
				{
					if ((i+1) < count)
					{
						if (Tokenizer[i+1].ToUpper().Equals("NOTATION")) 
						{
							Tokenizer[i]="TYPE NOTATION";
							Tokenizer.Remove(i+1);
							count--;
						}
					}
				}
				else if (Tokenizer[i].ToUpper().Equals("VALUE"))
				{
					if ((i+1) < count)
					{
						if (Tokenizer[i+1].ToUpper().Equals("NOTATION")) 
						{
							Tokenizer[i]="VALUE NOTATION";
							Tokenizer.Remove(i+1);
							count--;
						}
					}
				}
			}
		}

		private void Pass2()
		{
			int i = 0;
			int count = Tokenizer.Count;
			for(i=0;i<count;i++)
			{
				// Only the first DEFINITIONS token is handled, and the loop breaks afterwards.
				if (!_foundmib && Tokenizer[i].ToUpper().Equals("DEFINITIONS"))
				{
					if (i>0)
					{
						MibName = Tokenizer[i-1];
						// For "IF-MIB DEFINITIONS ::= BEGIN ... END", MibName becomes "IF-MIB" and
						// the first two tokens are removed, leaving "::=" and "BEGIN" at the
						// front.
						Tokenizer.RemoveRange(0,i+1);
						count = Tokenizer.Count;
						i = 0;
					}
					_foundmib = true;
					if (Tokenizer.Count>1)
					{
						if ((Tokenizer[i].Equals("::="))&&
							(Tokenizer[i+1].ToUpper().Equals("BEGIN")))
						{
							Tokenizer.RemoveRange(0,2);
							count = Tokenizer.Count;
							i = 0;
							if (Tokenizer.Count>1)
							{
								// END is removed only when it is the very last token and "::=
								// BEGIN" followed DEFINITIONS.
								if ((Tokenizer[Tokenizer.Count-1].ToUpper().Equals("END"))) 
								{
									Tokenizer.Remove(Tokenizer.Count-1);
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
			int count = Tokenizer.Count;
			Element e = null;

			bool isValid;
			for(i=0;i<count;i++)
			{
				if (IsMibObjTypeName(Tokenizer[i])) 
				{
					if ((i+1) < count)
					{
						// For "OBJECT-TYPE MACRO ::= BEGIN ... END" the keyword is passed over. On
						// the next step MACRO itself is the keyword, OBJECT-TYPE becomes the
						// element's name, and BeginEndGetContents takes the body through END.
						if (Tokenizer[i+1].ToUpper().Equals("MACRO")) 
						{
							continue; // Ignore this element;
						}
					}
					e = new Element();
					e.MibObjType = GetMibObjTypeID(Tokenizer[i]);
					isValid = true;
					// "OBJECT IDENTIFIER" counts as a definition only when "::=" follows directly,
					// as in "x OBJECT IDENTIFIER ::= { iso 3 }"; elsewhere, such as in a SYNTAX
					// clause, the token is left in place.
					if(e.MibObjType == MibObjType.ObjectIdentifier)
					{
						if(i + 1 < Tokenizer.Count)
						{
							if(!Tokenizer[i+1].Equals("::="))
							{
								isValid = false;
							}
						}
					}
					if(isValid)
					{
						// The preceding token becomes the name and is removed together with the
						// keyword, and i steps back so it points at the first body token.
						if (i != 0) 
						{
							e.Name = Tokenizer[i-1];
							Tokenizer.RemoveRange(i-1,2);
							i--;
							count -=2 ;
						}
						else
						{
							Tokenizer.Remove(i);
							count--;
						}
						// GetContents also removes the body; a null result means no terminator was
						// found, and then no element is added.
						string[] strContents = GetContents(e.MibObjType,Tokenizer,ref i);
						if (strContents != null)
						{
							count = Tokenizer.Count;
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
			int count = Tokenizer.Count;
			Element e = null;
			int rbegin = 0;
			int rend = 0;
			for(i=0;i<count;i++)
			{
				// Each "::=" left after Pass3 starts an assignment named by the token before it.
				if (Tokenizer[i].Equals("::=")) 
				{
					e = new Element();
					rbegin = i;
					rend = rbegin;
					if (i != 0)
					{
						e.Name = Tokenizer[i-1];
						rbegin = i-1;
					}
					if ((i+1) < count) 
					{
						// "TEXTUAL-CONVENTION" after "::=" is removed along with the name and
						// "::=". A "{" only sets the type, and the brace stays in the contents;
						// other right-hand sides leave MibObjType as Element sets it.
						if (Tokenizer[i+1].ToUpper().Equals("TEXTUAL-CONVENTION")) 
						{
							e.MibObjType = MibObjType.TextualConvention;
							rend = i+1;
						}
						else if(Tokenizer[i+1].ToUpper().Equals("{"))
						{
							e.MibObjType = MibObjType.ObjectIdentifier;
						}
					}
					// After the removal, the body begins at rbegin. NextEqualGetContents does not
					// move i, so the loop's i++ lands on the "::=" of the following assignment,
					// whose name now sits at rbegin.
					i = rbegin;
					Tokenizer.RemoveRange(rbegin,rend-rbegin+1);
					
					e.Contents = NextEqualGetContents(Tokenizer,ref i);
					count = Tokenizer.Count;
					Elements.Add(e);
				}
			}
		}

		private string[] GetContents(MibObjType TypeID, Tokenizer tokenizer, ref int index)
		{
			// Chooses the terminator by kind: ";" for IMPORTS and EXPORTS, END for macros, one
			// token after "::=" for TRAP-TYPE, and the first "}" after "::=" for the rest; any
			// other kind yields null.
			switch (TypeID )
			{
				case  MibObjType.Exports:
					return (SemiColonGetContents(Tokenizer,ref index));
				case  MibObjType.Imports:
					return (SemiColonGetContents(Tokenizer,ref index));
				case  MibObjType.Macro:
					return (BeginEndGetContents(Tokenizer,ref index));
				case  MibObjType.TrapType:
					return (EqualNumberGetContents(Tokenizer,ref index));
				case  MibObjType.ModuleCompliance:
					return (EqualBracketGetContents(Tokenizer,ref index));
				case  MibObjType.ModuleIdentity:
					return (EqualBracketGetContents(Tokenizer,ref index));
				case  MibObjType.NotificationGroup:
					return (EqualBracketGetContents(Tokenizer,ref index));
				case  MibObjType.NotificationType:
					return (EqualBracketGetContents(Tokenizer,ref index));
				case  MibObjType.ObjectGroup:
					return (EqualBracketGetContents(Tokenizer,ref index));
				case  MibObjType.ObjectIdentifier:
					return (EqualBracketGetContents(Tokenizer,ref index));
				case  MibObjType.ObjectIdentity:
					return (EqualBracketGetContents(Tokenizer,ref index));
				case  MibObjType.ObjectType:
					return (EqualBracketGetContents(Tokenizer,ref index));
				default:
				{
					break;
				}
			}
			return null;
		}
		
		private string[] SemiColonGetContents(Tokenizer tokenizer, ref int index)
		{
			// Takes the tokens from index through the first ";" inclusive and removes them;
			// returns null with the list untouched when no ";" follows.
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

		private string[] BeginEndGetContents(Tokenizer tokenizer, ref int index)
		{
			string[] str=null;
			int count = tokenizer.Count;
			for(int i=index;i<count;i++)
			{
				// The first END closes the range, and END is included in it.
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

		private string[] EqualBracketGetContents(Tokenizer tokenizer, ref int index)
		{
			// The "}" search starts only after "::=", so braces in earlier clauses such as "SYNTAX
			// INTEGER { up(1) }" are passed over; then, for example, "::= { ifEntry 1 }" ends the
			// range at its "}".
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
		private string[] EqualNumberGetContents(Tokenizer tokenizer, ref int index)
		{
			// Takes the tokens through exactly one token after "::=", such as the number in "::=
			// 6"; returns null if "::=" is missing or is the last token.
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
		private string[] NextEqualGetContents(Tokenizer tokenizer, ref int index)
		{
			// With index 0 over "{ iso 3 } ifName ::= ...", "::=" is found at 5 and i drops to 4,
			// so the four brace tokens are taken and "ifName ::=" stays for the next step. With no
			// later "::=", everything to the end is taken; when "::=" sits at index or index+1, no
			// step back happens.
			string[] str = null;
			int count = tokenizer.Count;
			int i=0;
			for(i=index;i<count;i++)
			{
				if (tokenizer[i].Equals("::=")) 
				{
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
