/*
 * Turns MIB text into an XML document of OID nodes. Read opens a file and Load runs the Parser
 * over it, then passes each parsed element to a handler chosen by its type; each handler appends
 * nodes, scalars, tables, groups or traps to the shared MibXmlDoc. ParseMibObjectIdentifier builds
 * dotted OIDs, and several handlers call it on the tokens from "::=" onward. A name with no known
 * numeric id stays as text inside the OID, so once all files are read, Process rewrites such OIDs
 * from the names known by then. Errors gather in strError, which ErrMsg exposes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace SnmpSource.Mib
{
	/// <summary>
	/// Parser for MIB file(s).
	/// </summary>
	public class MibReader
	{
		#region Declarations
		/// <summary>
		/// Shared target of every handler; repeated Read calls add to it until ClearBuffer replaces
		/// it.
		/// </summary>
		private MibXmlDoc				Doc;
		private string					MibFile;
		/// <summary>
		/// Read and ClearBuffer clear it, LogError appends to it, and each pass of Process
		/// overwrites it.
		/// </summary>
		private string					strError = "";
		#endregion Declarations

		#region Methods
		public MibReader()
		{
			strError = "";
			MibFile = "";
			Doc = new MibXmlDoc();
		}

		public MibXmlDoc XmlDocBuffer
		{
			get
			{
				return Doc;
			}
		}

		public string ErrMsg
		{
			get
			{
				return strError;
			}
		}

		/// <summary>
		/// Element order matters, because OID lookups only see nodes appended by earlier elements
		/// or earlier files.
		/// </summary>
		private void Load(Stream stream)
		{
			try
			{
				Parser parser = new Parser();
				parser.Parse(stream);

				string SummaryOids = "";
				string ExportOids  = "";

				Doc.AppendXMLModule(parser.MibName);

				foreach (Element element in parser.Elements)
				{
					switch (element.MibObjType)
					{
						case MibObjType.Unknown:
							ParseMibAsnType(element.Name, element.Contents, MibObjType.Unknown);
							break;
						// Exports and imports are stored as their joined token text, not as OID
						// nodes.
						case MibObjType.Exports:
							ExportOids = element.GetString();
							Doc.AppendXMLExport(ExportOids);
							break;
						case MibObjType.Imports:
							SummaryOids = element.GetString();
							Doc.AppendXMLImport(SummaryOids);
							break;
						case MibObjType.ObjectIdentifier:
							ParseMibObjectIdentifier(element.Name, element.Contents, MibObjType.ObjectIdentifier);
							break;
						case MibObjType.Macro:
							ParseMibMacro(element.Name, element.Contents, MibObjType.Macro);
							break;
						case MibObjType.ObjectType:
							ParseObjectType(element.Name, element.Contents, MibObjType.ObjectType);
							break;
						case MibObjType.ObjectGroup:
							ParseMibObjectGroup(element.Name, element.Contents, MibObjType.ObjectGroup);;
							break;
						case MibObjType.ObjectIdentity:
							ParseMibObjectIdentity(element.Name, element.Contents, MibObjType.ObjectIdentity);
							break;
						case MibObjType.ModuleIdentity:
							ParseMibModuleIdentity(element.Name, element.Contents, MibObjType.ModuleIdentity);
							break;
						case MibObjType.NotificationType:
							ParseMibNotificationType(element.Name, element.Contents, MibObjType.NotificationType);
							break;
						case MibObjType.NotificationGroup:
							ParseMibNotificationGroup(element.Name, element.Contents, MibObjType.NotificationGroup);
							break;
						case MibObjType.ModuleCompliance:
							ParseMibModuleCompliance(element.Name, element.Contents, MibObjType.ModuleCompliance);
							break;
						case MibObjType.TrapType:
							ParseMibTrapType(element.Name, element.Contents, MibObjType.TrapType);
							break;
						case MibObjType.TextualConvention:
							ParseMibTextualConvention(element.Name, element.Contents, MibObjType.TextualConvention);
							break;
					}
				}

			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Walks the brace part of an OID value and appends one node per name(number) pair plus one
		/// for the definition itself. Trace of "::= { iso org(3) dod(6) 1 }" with no names yet
		/// known: oid becomes "iso.org", then "(" and "3" append node "iso.3" named org, and oid
		/// becomes "iso.3". Then "dod" and "(6)" append "iso.3.6" named dod. "1" gives "iso.3.6.1",
		/// which is stored under name.
		/// </summary>
		private void ParseMibObjectIdentifier(string name, string[] tokens, MibObjType nodetype)
		{
			string oid      = "";

			State	state = State.LookingForBeginBrace;

			Doc.CheckXMLNodes();

			bool IsFirstNode = true;

			foreach(string token in tokens)
			{
				// The first closing brace ends the scan, so tokens after it are ignored.
				if (token.Equals("}"))
				{
					break;
				}

				switch (state)
				{
					case State.LookingForBeginBrace:
						if (token.Equals("{"))
						{
							state = State.InsideBraces;
						}
						break;
					case State.InsideBraces:
						if (token.Equals("("))
						{
							state = State.InsidePrentices;						
						}
						else
						{
							if (IsFirstNode)
							{
								IsFirstNode = false;
							}
							else
							{
								oid += ".";
							}

							// A name already in the document is replaced by its numeric id. An
							// unknown name is kept as text for Process to resolve later.
							if (!char.IsDigit(token,0))
							{
								// first try to get the id from xml doc
								// if failed the use name
								if (Doc.NodeNameExist(token))
								{
									string id = "";
									Doc.GetNodeIDByName(token, ref id);
									oid += id;
								}
								else
								{
									oid += token;						
								}
							}
							else
							{
								oid += token;	
							}
						}
						break;
					case State.InsidePrentices:
						if (token.Equals(")"))
						{
							state = State.InsideBraces;
						}
						else
						{
							// The number in brackets replaces the last segment of oid. The segment
							// it replaces becomes the name of the new node.
							string currentName   = "";
							string currentOid    = "";
					
							// for every item(name) we do it once
							int nIndex = oid.LastIndexOf(".");
							if (nIndex > -1)
							{
								nIndex++;
								currentName = oid.Substring(nIndex, oid.Length - nIndex);						
								currentOid  = oid.Substring(0, nIndex);
								currentOid += token;						
							}
							else
							{
								currentName = oid;
								currentOid  = token;
							}

							try
							{
								// A failed append is logged and parsing goes on, so one bad node
								// does not stop the file.
								Doc.AppendXMLNode(currentOid, currentName, GetItemType(nodetype));
							}
							catch(Exception e)
							{
								// put it to log
								LogError(e.Message);
							}

							// Later segments build on the numeric form, not on the name.
							oid = currentOid;
						}
						break;
				}
			}
			// append the last node
			try
			{
				Doc.AppendXMLNode(oid, name, GetItemType(nodetype));
			}
			catch(Exception e)
			{
				LogError(e.Message);
			}
		}

		/// <summary>
		/// Joins messages with CRLF, so ErrMsg holds one message per line.
		/// </summary>
		void LogError(string Msg)
		{
			if (strError.Length > 0)
			{
				strError += "\r\n";
			}
			strError += Msg;
		}

		/// <summary>
		/// Maps a kind to the type label stored on XML nodes. Unknown, and any kind not listed,
		/// gives "Unknown".
		/// </summary>
		string GetItemType(MibObjType nodeType)
		{
			string ret = "";

			switch (nodeType)
			{				
				case MibObjType.Exports:
					ret = "Export";
					break;
				case MibObjType.Imports:
					ret = "Imports";
					break;				
				case MibObjType.Macro:
					ret = "Macro";
					break;
				case MibObjType.ModuleCompliance:
					ret = "Module_Compliance";
					break;
				case MibObjType.ModuleIdentity:
					ret = "Module_Identity";
					break;
				case MibObjType.NotificationGroup:
					ret = "Notification_Group";
					break;
				case MibObjType.NotificationType:
					ret = "Notification_Type";
					break;
				case MibObjType.ObjectGroup:
					ret = "Object_Group";
					break;
				case MibObjType.ObjectIdentifier:
					ret = "Object_Identifier";
					break;
				case MibObjType.ObjectIdentity:
					ret = "Object_Identity";
					break;
				case MibObjType.ObjectType:
					ret = "Object_Type";
					break;
				case MibObjType.TextualConvention:
					ret = "Textual_Convention";
					break;
				case MibObjType.TrapType:
					ret = "Trap_Type";
					break;
				case MibObjType.Table:
					ret = "Table";
					break;
				default:
					ret = "Unknown";
					break;
			}

			return ret;		
		}

		/// <summary>
		/// Collects each clause's text under the last keyword seen, until "::=" is reached. The OID
		/// part is then registered through ParseMibObjectIdentifier, and the definition is appended
		/// as a table or a scalar under the id that was just stored for name.
		/// </summary>
		private void ParseObjectType(string name, string[] tokens, MibObjType nodetype)
		{
			Doc.CheckXMLNodes();

			string oid        = "";
			string syntax     = "";
			string units      = "";
			string access     = "";
			string status     = "";
			string description = "";
			string reference  = "";
			string index      = "";
			string defval     = "";
			string keyword    = "";

			bool IsBracket = false;
			for (int i = 0; i < tokens.Length; i++)
			{
				string token = tokens[i];

				// Everything from "::=" to the end is handed on as the OID tokens.
				if (token.Equals("::="))
				{
					string[] oidToken = new string[tokens.Length-i];
					Array.Copy(tokens, i, oidToken, 0, tokens.Length - i);

					bool IsTable = false;

					// Case is ignored here, so "SEQUENCE OF ifEntry" marks a table. Tables
					// register their node with the ObjectIdentity label instead of ObjectType.
					if (syntax.ToLower().StartsWith("sequence of"))
					{
						IsTable = true;
						ParseMibObjectIdentifier(name, oidToken, MibObjType.ObjectIdentity);
					}
					else
					{
						ParseMibObjectIdentifier(name, oidToken, MibObjType.ObjectType);
					}					

					// The table or scalar is appended only when name can be found in the document.
					// It is missing when the node append failed, which is then logged.
					if (IsTable && Doc.NodeNameExist(name))
					{
						string Tableoid = "";
						Doc.GetNodeIDByName(name, ref Tableoid);
						Tableoid += oid;
						Doc.AppendXMLTable(Tableoid, name, description, syntax, status, access, GetItemType(nodetype));
						return;
					}
					else
					{
						if (Doc.NodeNameExist(name))
						{
							string curOID = "";
							Doc.GetNodeIDByName(name, ref curOID);
							curOID += oid;
							Doc.AppendXMLScalar(curOID, name, description, access, status, syntax, GetItemType(nodetype));
						}
					}

					break;
				}

				// Keywords count only outside braces. In "SYNTAX INTEGER { up(1), down(2) }",
				// every token up to "}" is added to syntax, even a word like STATUS.
				if (token.ToUpper().Equals(msKeyWord_SYNTAX) && !IsBracket)
				{
					keyword = msKeyWord_SYNTAX;
				}
				else if (token.ToUpper().Equals("UNITS") && !IsBracket)
				{
					keyword = msKeyWord_units;
				}
				else if (token.ToUpper().Equals(msKeyWord_MAXACCESS) && !IsBracket)
				{
					keyword = msKeyWord_MAXACCESS;
				}
				else if (token.ToUpper().Equals(msKeyWord_ACCESS) && !IsBracket)
				{
					keyword = msKeyWord_ACCESS;
				}
				else if (token.ToUpper().Equals(msKeyWord_STATUS) && !IsBracket)
				{
					keyword = msKeyWord_STATUS;
				}
				else if (token.ToUpper().Equals(msKeyWord_DESCRIPTION) && !IsBracket)
				{
					keyword = msKeyWord_DESCRIPTION;
				}
				else if (token.ToUpper().Equals(msKeyWord_REFERENCE) && !IsBracket)
				{
					keyword = msKeyWord_REFERENCE;
				}
				else if ((token.ToLower().Equals(msKeyWord_index) || token.ToLower().Equals(msKeyWord_augments)) && !IsBracket)
				{
					// looks for "augments" just to get index properly
					keyword = msKeyWord_index;
				}
				else if (token.ToLower().Equals(msKeyWord_defval) && !IsBracket)
				{
					keyword = msKeyWord_defval;
				}
				else
				{
					// The brace tokens are themselves added to the current clause, so syntax keeps
					// its "{" and "}".
					if (token.Equals("{"))
					{
						IsBracket = true;
					}
					else if (token.Equals("}"))
					{
						IsBracket = false;
					}
					
					if (keyword != "")
					{
						switch (keyword)
						{
							// SYNTAX
							case msKeyWord_SYNTAX:
								if (syntax.Length > 0)
								{
									syntax += " ";
								}
								syntax += token;
								continue;
							// units
							case msKeyWord_units:
								if (units.Length > 0)
								{
									units += " ";
								}
								units += token;
								continue;
							// ACCESS
							// MAX-ACCESS
							case msKeyWord_MAXACCESS:
							case msKeyWord_ACCESS:
								if (access.Length > 0)
								{
									access += " ";
								}
								access += token;
								continue;
							// STATUS
							case msKeyWord_STATUS:
								if (status.Length > 0)
								{
									status += " ";
								}
								status += token;
								continue;
							// DESCRIPTION
							case msKeyWord_DESCRIPTION:
								if (description.Length > 0)
								{
									description += " ";
								}
								description += token;
								continue;
							// REFERENCE
							case msKeyWord_REFERENCE:
								if (reference.Length > 0)
								{
									reference += " ";
								}
								reference += token;
								continue;
							// index 
							case msKeyWord_index:
								if (index.Length > 0)
								{
									index += " ";
								}
								index += token;
								break;
							// defval
							case msKeyWord_defval:
								if (defval.Length > 0)
								{
									defval += " ";
								}
								defval += token;
								break;
						}
					}
				}
			}
		}

		private void ParseMibTextualConvention(string name, string[] tokens, MibObjType nodetype)
		{
			string displayHint  = "";
			string status       = "";
			string description  = "";
			string reference    = "";
			string SYNTAX		= "";
			string keyword      = "";

			foreach(string token in tokens)
			{
				if (token.ToUpper().Equals("display-hint"))
				{
					keyword = "displayhint";
				}
				else if (token.ToUpper().Equals("STATUS"))
				{
					keyword = "STATUS";
				}
				else if (token.ToUpper().Equals("DESCRIPTION"))
				{
					keyword = "DESCRIPTION";
				}
				else if (token.ToUpper().Equals("REFERENCE"))
				{
					keyword = "REFERENCE";
				}
				else if (token.ToUpper().Equals("SYNTAX"))
				{
					keyword = "SYNTAX";
				}
				else
				{
					// Tokens before the first recognized keyword belong to no clause and are
					// dropped.
					if (keyword != "")
					{
						switch (keyword)
						{
							case "displayhint":
								if (displayHint.Length > 0)
								{
									displayHint += " ";
								}
								displayHint += token;
								break;
							case "STATUS":
								if (status.Length > 0)
								{
									status += " ";
								}
								status += token;
								break;
							case "DESCRIPTION":
								if (description.Length > 0)
								{
									description += " ";
								}
								description += token;
								break;
							case "REFERENCE":	
								if (reference.Length > 0)
								{
									reference += " ";
								}
								reference += token;
								break;
							case "SYNTAX":	
								if (SYNTAX.Length > 0)
								{
									SYNTAX += " ";
								}
								SYNTAX += token;
								break;
						}
					}
				}
			}
		}

		private void ParseMibMacro(string name, string[] tokens, MibObjType nodetype)
		{

		}

		/// <summary>
		/// Gathers the OBJECTS, STATUS and DESCRIPTION clauses, then builds the OID after "::=" by
		/// its own rules instead of calling ParseMibObjectIdentifier. One group record is appended
		/// even if no "::=" appears, and then its OID is empty.
		/// </summary>
		private void ParseMibObjectGroup(string name, string[] tokens, MibObjType nodetype)
		{
			int nIndex = 0;

			string oid         = "";
			string keyword     = "";			
			string objects     = "";
			string status      = "";
			string description = "";

			bool isSearching = false;

			State	state = State.LookingForBeginBrace;

			foreach(string token in tokens)
			{
				if (isSearching)
				{
					// Inside the OID braces a name replaces everything gathered so far and a
					// number is appended with a dot. With parent known as "1.2", "{ parent 5 }"
					// gives "1.2.5". If parent is unknown it gives "parent.5", which Process can
					// resolve later.
					if (token.Equals("{"))
					{
						state = State.InsideBraces;
					}
					else if (token.Equals("}"))
					{
						isSearching = false;
					}
					else if(state.Equals(State.InsideBraces))
					{
						if (char.IsDigit(token, 0))
						{
							oid += "." + token;
						}
						else
						{
							// first try to get the id from xml doc
							// if failed the use name
							string id = "";
							if ( Doc.GetNodeIDByName( token, ref id ) )
								oid = id;
							else
								oid = token;
						}
					}					
				}
				else if (token.Equals("::="))
				{
					// From here on tokens only build the OID; keywords are no longer looked for.
					isSearching = true;
				}
				else
				{
					if (token.ToUpper().Equals("OBJECTS"))
					{
						keyword = "OBJECTS";
					}
					else if (token.ToUpper().Equals("STATUS"))
					{
						keyword = "STATUS";
					}
					else if (token.ToUpper().Equals("DESCRIPTION"))
					{
						keyword = "DESCRIPTION";
					}
					else
					{
						// Brace tokens are left out, so an OBJECTS list "{ a, b }" is stored as "a
						// , b".
						if (keyword != "" && token != "{" && token != "}")
						{
							switch (keyword)
						{
							case "OBJECTS":
							{
								if (objects.Length > 0)
								{
									objects += " ";
								}
								objects += token;
								break;
							}
						case "STATUS":
						{
							if (status.Length > 0)
							{
								status += " ";
							}
							status += token;
							break;
						}
						case "DESCRIPTION":
						{
							if (description.Length > 0)
							{
								description += " ";
							}
							description += token;
							break;
						}
						}
						}
					}
				}

				nIndex++;
			}

			Doc.AppendXMLObjectGroup(oid, name, objects, description, status, GetItemType(nodetype));
		}

		/// <summary>
		/// Only the OID part is used: the tokens from "::=" onward go to ParseMibObjectIdentifier.
		/// If there is no "::=", nothing is appended.
		/// </summary>
		private void ParseMibObjectIdentity(string name, string[] tokens, MibObjType nodetype)
		{
			int nIndex = 0;

			foreach(string token in tokens)
			{
				if (token.Equals("::="))
				{					
					string[] oidToken = new string[tokens.Length-nIndex];
					Array.Copy(tokens, nIndex, oidToken, 0, tokens.Length - nIndex);

					ParseMibObjectIdentifier(name, oidToken, nodetype);

					break;
				}

				nIndex++;
			}

			return;
		}

		/// <summary>
		/// Handled the same way as ParseMibObjectIdentity: only the tokens from "::=" onward are
		/// parsed, as an OID.
		/// </summary>
		private void ParseMibModuleIdentity(string name, string[] tokens, MibObjType nodetype)
		{
			int nIndex = 0;

			foreach(string token in tokens)
			{
				if (token.Equals("::="))
				{					
					string[] oidToken = new string[tokens.Length-nIndex];
					Array.Copy(tokens, nIndex, oidToken, 0, tokens.Length - nIndex);

					ParseMibObjectIdentifier(name, oidToken, nodetype);

					break;
				}

				nIndex++;
			}

			return;
		}

		/// <summary>
		/// Same scheme as ParseMibObjectGroup, with a REFERENCE clause added. The record is
		/// appended through AppendXMLNotifyType.
		/// </summary>
		private void ParseMibNotificationType(string name, string[] tokens, MibObjType nodetype)
		{
			int nIndex = 0;

			string oid         = "";
			string keyword     = "";			
			string objects     = "";
			string status      = "";
			string description = "";
			string reference   = "";

			bool isSearching = false;

			State	state = State.LookingForBeginBrace;

			foreach(string token in tokens)
			{
				if (isSearching)
				{
					if (token.Equals("{"))
					{
						state = State.InsideBraces;
					}
					else if (token.Equals("}"))
					{
						isSearching = false;
					}
					else if(state.Equals(State.InsideBraces))
					{
						if (char.IsDigit(token, 0))
						{
							oid += "." + token;
						}
						else
						{
							// first try to get the id from xml doc
							// if failed the use name
							string id = "";
							if ( Doc.GetNodeIDByName( token, ref id ) )
								oid = id;
							else
								oid = token;
						}
					}					
				}
				else if (token.Equals("::="))
				{
					isSearching = true;
				}
				else
				{
					if (token.ToUpper().Equals("OBJECTS"))
					{
						keyword = "OBJECTS";
					}
					else if (token.ToUpper().Equals("STATUS"))
					{
						keyword = "STATUS";
					}
					else if (token.ToUpper().Equals("DESCRIPTION"))
					{
						keyword = "DESCRIPTION";
					}
					else if (token.ToUpper().Equals("REFERENCE"))
					{
						keyword = "REFERENCE";
					}
					else
					{
						if (keyword != "" && token != "{" && token != "}")
						{
							switch (keyword)
							{
							case "OBJECTS":
								{
									if (objects.Length > 0)
									{
										objects += " ";
									}
									objects += token;
									break;
								}
							case "STATUS":
								{
									if (status.Length > 0)
									{
										status += " ";
									}
									status += token;
									break;
								}
							case "DESCRIPTION":
								{
									if (description.Length > 0)
									{
										description += " ";
									}
									description += token;
									break;
								}
							case "REFERENCE":
								{
									if (reference.Length > 0)
									{
										reference += " ";
									}
									reference += token;
									break;
								}
							}
						}
					}
				}

				nIndex++;
			}

			Doc.AppendXMLNotifyType(oid, name, objects, description, status, reference, GetItemType(nodetype));
		}

		/// <summary>
		/// Only the OID part after "::=" is kept, and it is registered as a node with the
		/// Notification_Group label.
		/// </summary>
		private void ParseMibNotificationGroup(string name, string[] tokens, MibObjType nodetype)
		{
			int nIndex = 0;

			foreach(string token in tokens)
			{
				if (token.Equals("::="))
				{					
					string[] oidToken = new string[tokens.Length-nIndex];
					Array.Copy(tokens, nIndex, oidToken, 0, tokens.Length - nIndex);

					ParseMibObjectIdentifier(name, oidToken, nodetype);

					break;
				}

				nIndex++;
			}

			return;
		}

		/// <summary>
		/// Only the OID part after "::=" is kept, and it is registered as a node with the
		/// Module_Compliance label.
		/// </summary>
		private void ParseMibModuleCompliance(string name, string[] tokens, MibObjType nodetype)
		{
			int nIndex = 0;

			foreach(string token in tokens)
			{
				if (token.Equals("::="))
				{					
					string[] oidToken = new string[tokens.Length-nIndex];
					Array.Copy(tokens, nIndex, oidToken, 0, tokens.Length - nIndex);

					ParseMibObjectIdentifier(name, oidToken, nodetype);

					break;
				}

				nIndex++;
			}

			return;
		}

		/// <summary>
		/// A trap is keyed by the plain number after "::=" rather than by a dotted OID. ENTERPRISE,
		/// DESCRIPTION and VARIABLES are gathered as text, with the brace tokens left out.
		/// </summary>
		private void ParseMibTrapType(string name, string[] tokens, MibObjType nodetype)
		{
			string trapNumber   = "";
			string enterprise   = "";
			string description  = "";
			string variables    = "";
			string keyword      = "";
			
			int i = 0;
			foreach(string token in tokens)
			{
				if (token.Equals("::="))
				{
					// If "::=" is the last token, or the next token does not start with a digit,
					// the trap number stays empty. The trap is still appended.
					if ((i >= tokens.Length - 1) || !char.IsDigit(tokens[i+1], 0))
					{
						break;
					}
					trapNumber = tokens[i+1];
					break;
				}
				else if (token.ToUpper().Equals("ENTERPRISE"))
				{
					keyword = "ENTERPRISE";
				}
				else if (token.ToUpper().Equals("DESCRIPTION"))
				{
					keyword = "DESCRIPTION";
				}
				else if (token.ToUpper().Equals("VARIABLES"))
				{
					keyword = "VARIABLE";
				}
				else
				{
					if (keyword != "" && token != "{" && token != "}")
					{
						switch (keyword)
						{
							case "ENTERPRISE":
							{
								if (enterprise.Length > 0)
								{
									enterprise += " ";
								}
								enterprise += token;
								break;
							}
							case "DESCRIPTION":
							{
								if (description.Length > 0)
								{
									description += " ";
								}
								description += token;
								break;
							}
							case "VARIABLE":
							{
								if (variables.Length > 0)
								{
									variables += " ";
								}
								variables += token;
								break;
							}
						}
					}
				}

				i++;
			}

			Doc.AppendXMLTrapType(trapNumber, name, description, enterprise, variables);
		}

		private void ParseMibAsnType(string name, string[] tokens, MibObjType nodetype)
		{

		}

		/// <summary>
		/// Parses one file into the shared document; call Process after the last file.
		/// </summary>
		public void Read(string filename)
		{
			// reinitialize the values to handle multiple mib files
			strError = "";

			MibFile = filename;

			FileStream fs = null;
			try
			{
				// The file is opened read-only and closed on both the success path and the failure
				// path.
				fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
				Load(fs);
			}
			catch (Exception e)
			{
				// clear the fileStream handle
				// therwise it will hang the whole application
				if( fs != null ) 
				{
					fs.Close();
					fs = null;
				}
				// The error is rethrown with the file name added, so the caller can tell which
				// file failed.
				throw new ApplicationException(e.Message + " Current Mib File=" + filename);
			}	
			if( fs != null ) 
			{
				fs.Close();
				fs = null;
			}
		}

		/// <summary>
		/// Drops every node read so far and starts with an empty document.
		/// </summary>
		public void ClearBuffer()
		{
			Doc  = new MibXmlDoc();
			strError = "";
		}

		/// <summary>
		/// Resolves OIDs that still begin with a name, in passes, and rewrites their OID attribute
		/// in place. Only the first NODES element is processed.
		/// </summary>
		public void Process()
		{
			XmlNode nodNodes;

			if( Doc.SelectNodes( msDescendant ).Count > 0 ) 
				nodNodes = Doc.SelectSingleNode( msDescendant );
			else 
				return;

			// The passes repeat while some OIDs stay unresolved and the count changed since the
			// last pass. Example: 3 left after pass one, then 1, then 1 again, so it stops after
			// the third pass.
			int		nLoop	= 0,		// to record last oid process quantity
					nRemain = 1,		// to record current oid process quantity
					i = 0;				// use to loop

			bool bFirst = false;

			// The first pass always runs, because nLoop starts at 0 and nRemain at 1.
			while( nLoop != nRemain && nRemain > 0)
			{
				if(!bFirst)
				{
					bFirst = true;
					nRemain = 0;
				}

				nLoop   = nRemain;
				nRemain = 0;
				// Only the last pass's failures are reported, since those are the names that could
				// never be resolved.
				strError = "";

				for(i=0; i<nodNodes.ChildNodes.Count; i++)
				{
					XmlNode nodNode = nodNodes.ChildNodes.Item(i);

					string strID = nodNode.Attributes[msOID].InnerText;

					// if the first char is not digit...
					if (!char.IsDigit(strID, 0))
					{
						// needs to get new id from xml doc
						// getting possible parent id

						string strTempID = "";
						// to get parent's name in case the real oid is compose by name+(num or name)
						string realID    = "";
						// Splits at the first dot: "parent.3" gives the name "parent" and the
						// suffix ".3". With parent known as "1.2", the OID becomes "1.2.3".
						int nIndex = strID.IndexOf(".");
						if (nIndex >= 0)
						{
							realID = strID.Substring(0, nIndex);
							strID  = strID.Substring(nIndex);
						}
						else
						{
							realID = strID;
							strID  = "";
						}

						if(Doc.GetNodeIDByName(realID, ref strTempID))					
						{
							strID = strTempID + strID;
							nodNode.Attributes[msOID].InnerText = strID;
						}
						else
						{
							nRemain++;
							
							// Each unresolved name is reported only once per pass, even when many
							// nodes share it.
							if (strError.IndexOf("'" + realID + "'") < 0)
							{
								if (strError.Length > 0)
								{
									strError += "\r\n";
								}
								strError = strError +  "Cannot find Object ID for '" + realID + "'";
							}
						}
					}
				}
			}
		}
		#endregion Methods

		#region Key Words
		enum MibReaderState
		{
			None		= 0,
			InMib		= 1
		}

		/// <summary>
		/// Steps of the brace parser in ParseMibObjectIdentifier: waiting for "{", reading OID
		/// segments, and reading a number in brackets.
		/// </summary>
		enum State
		{
			LookingForBeginBrace	= 0,
			InsideBraces			= 1,
			InsidePrentices			= 2,
		}

		// handled key words for OBJECT TYPE
		const string msKeyWord_SYNTAX		= "SYNTAX";
		/// <summary>
		/// The UNITS check uses a literal string and only uses this constant as the clause key.
		/// </summary>
		const string msKeyWord_units		= "units";
		const string msKeyWord_MAXACCESS	= "MAX-ACCESS";
		const string msKeyWord_ACCESS		= "ACCESS";
		const string msKeyWord_STATUS		= "STATUS";
		const string msKeyWord_DESCRIPTION	= "DESCRIPTION";
		const string msKeyWord_REFERENCE	= "REFERENCE";
		/// <summary>
		/// These three are compared against lower-cased tokens, so they must stay lower-case.
		/// AUGMENTS text is also gathered under index.
		/// </summary>
		const string msKeyWord_index		= "index";
		const string msKeyWord_augments		= "augments";
		const string msKeyWord_defval		= "defval";

		/// <summary>
		/// XPath to the NODES element that Process walks, and the attribute on each child that
		/// holds its OID.
		/// </summary>
		const string msDescendant			= "descendant::NODES";
		const string msOID					= "OID";
		#endregion Key Words
	}
}
