/*
 * Builds an in-memory XML document of MIB definitions, seeded with a root MIB element whose NODES
 * list holds one iso entry with OID 1. The internal Append methods add definitions. Plain nodes,
 * scalars, tables, notifications and object groups go under NODES, a MODULE element is placed
 * before NODES, and IMPORT, EXPORT and a TRAPTYPES container are added to the root. The lookup
 * methods scan the children of the first NODES element from last to first by NAME or OID, so when
 * duplicates exist the most recently appended one is found. Several Append methods call OIDExist
 * first and skip an OID that is already present.
 */
namespace SnmpSource.Mib
{
	using System;
	using System.Xml;

	public class MibXmlDoc : System.Xml.XmlDocument
	{
		public MibXmlDoc()
		{
			// default xml
			this.RemoveAll();
			// RemoveAll and LoadXml replace any earlier content; the seed gives NODES one entry,
			// so GetNodeIDByName("iso") returns "1" on a fresh document.
			base.LoadXml("<?xml version='1.0' ?>"
				+ "<MIB>"
				+ "<NODES>"
				+ "<NODE NAME='iso' OID='1' TYPE='ObjectIdentifier' />"
				+ "</NODES>"
				+ "</MIB>" );
		}

		// append single node to xml
		internal void AppendXMLNode(string oid, string name, string type)
		{
			// When the OID is already present nothing is added, so the first definition of an OID
			// is the one kept.
			if (this.OIDExist(oid))
				return;
			//append one node
			XmlNode xn = this.CreateNode(XmlNodeType.Element, "NODE", "");
			XmlAttribute xa = xn.Attributes.Append(this.CreateAttribute("NAME"));
			xa.InnerText = name;

			xa = xn.Attributes.Append(this.CreateAttribute("OID"));
			xa.InnerText = oid;

			xa = xn.Attributes.Append(this.CreateAttribute("TYPE"));
			xa.InnerText = type;

			// append this node to <nodes>
			if (this.SelectNodes("descendant::NODES").Count > 0)
			{
				XmlNode nodes = this.SelectSingleNode("descendant::NODES");
				nodes.AppendChild(xn);
			}
			// The node is already attached at this point. An OID beginning with a non-digit, such
			// as "ifEntry.1", raises an exception naming its first segment, here "ifEntry"; a
			// dotless OID is named whole.
			if (!Char.IsDigit(oid,0))
			{
				string prefix;
				int dotIndex = oid.IndexOf(".");
				if (dotIndex == -1)
					prefix = oid;
				else
					prefix = oid.Substring(0,dotIndex);
				throw new System.ApplicationException("Cannot find object ID for '"+prefix+"'.");
			}
		}

		//check <nodes> node, make sure it exists
		internal void CheckXMLNodes()
		{
			// Adds NODES at the end of the root only when no NODES element exists anywhere, so
			// repeated calls leave just one.
			if (this.SelectNodes("descendant::NODES").Count == 0)
			{
				XmlNode node = this.CreateNode(XmlNodeType.Element, "NODES", "");
				this.DocumentElement.AppendChild(node);
			}
		}

		// append one node
		internal void AppendXMLScalar(string oid, string name, string description, string access, string status, string syntax, string type)
		{
			//first,append one node
			XmlNode xn = this.CreateNode(XmlNodeType.Element, "NODE", "");
			// Without a NODES element the call returns and nothing is recorded.
			XmlNode nodes;
			if (this.SelectNodes("descendant::NODES").Count > 0)
			{
				nodes = this.SelectSingleNode("descendant::NODES");
			}
			else
			{
				return;
			}
			// An earlier child of NODES with the same NAME, such as a NODE entry from
			// AppendXMLNode, is removed so the SCALAR replaces it; the NODE created above only
			// serves as the ref placeholder.
			if (FindChildNodeByAttibute(name, nodes, ref xn))
			{
				nodes.RemoveChild(xn);
			}

			// NAME, OID and TYPE become attributes, while the longer fields become child elements
			// in the order SYNTAX, ACCESS, DESCRIPTION, STATUS.
			xn = this.CreateNode(XmlNodeType.Element, "SCALAR", "");
			XmlAttribute xa = xn.Attributes.Append(this.CreateAttribute("NAME"));
			xa.InnerText = name;

			xa = xn.Attributes.Append(this.CreateAttribute("OID"));
			xa.InnerText = oid;

			xa = xn.Attributes.Append(this.CreateAttribute("TYPE"));
			xa.InnerText = type;
			
			XmlElement scalar = this.CreateElement("SYNTAX", "");
			scalar.InnerText = syntax;
			xn.AppendChild(scalar);
			
			scalar = this.CreateElement("ACCESS","");
			scalar.InnerText = access;
			xn.AppendChild(scalar);

			scalar = this.CreateElement("DESCRIPTION", "");
			scalar.InnerText = description;
			xn.AppendChild(scalar);
				
			scalar = this.CreateElement("STATUS", "");
			scalar.InnerText = status;
			xn.AppendChild(scalar);
				
			nodes.AppendChild(xn);
		}

		// append one node
		internal void AppendXMLTable(string oid, string name, string description, string syntax, string status, string access, string type)
		{
			//first,append one node
			XmlNode xn = this.CreateNode(XmlNodeType.Element, "NODE", "");
			XmlNode nodes;
			if (this.SelectNodes("descendant::NODES").Count > 0)
			{
				nodes = this.SelectSingleNode("descendant::NODES");
			}
			else
			{
				return;
			}
			// Uses the same replacement by name as AppendXMLScalar but creates a TABLE element.
			// Its parameters list syntax before status and access, yet the child elements are
			// written in the same order as for a scalar.
			if (FindChildNodeByAttibute(name, nodes, ref xn))
			{
				nodes.RemoveChild(xn);
			}

			xn = this.CreateNode(XmlNodeType.Element, "TABLE", "");
			XmlAttribute xa = xn.Attributes.Append(this.CreateAttribute("NAME"));
			xa.InnerText = name;

			xa = xn.Attributes.Append(this.CreateAttribute("OID"));
			xa.InnerText = oid;

			xa = xn.Attributes.Append(this.CreateAttribute("TYPE"));
			xa.InnerText = type;
			
			XmlElement scalar = this.CreateElement("SYNTAX", "");
			scalar.InnerText = syntax;
			xn.AppendChild(scalar);
			
			scalar = this.CreateElement("ACCESS","");
			scalar.InnerText = access;
			xn.AppendChild(scalar);

			scalar = this.CreateElement("DESCRIPTION", "");
			scalar.InnerText = description;
			xn.AppendChild(scalar);
				
			scalar = this.CreateElement("STATUS", "");
			scalar.InnerText = status;
			xn.AppendChild(scalar);
				
			nodes.AppendChild(xn);
		}

		// append one node
		internal void AppendXMLModule(string name)
		{
			//check 
			XmlNode nodes;
			if (this.SelectNodes("descendant::NODES").Count > 0)
			{
				nodes = this.SelectSingleNode("descendant::NODES");
			}
			else
			{
				return;
			}
			//first,append one node
			XmlNode xn = this.CreateNode(XmlNodeType.Element, "MODULE", "");
			XmlAttribute xa = xn.Attributes.Append(this.CreateAttribute("NAME"));
			xa.InnerText = name;

			// The MODULE element goes directly ahead of NODES under the root, so module names come
			// before the definitions in document order.
			DocumentElement.InsertBefore(xn, nodes);
		}

		// append one node
		internal void AppendXMLExport(string strContent)
		{
			XmlNode xn = this.CreateNode(XmlNodeType.Element, "EXPORT", "");
			XmlAttribute xa = xn.Attributes.Append(this.CreateAttribute("CONTENT"));
			xa.InnerText = strContent;
			// EXPORT entries are appended at the end of the root, after NODES, with their text
			// kept whole in one CONTENT attribute.
			this.DocumentElement.AppendChild(xn);
		}

		// append one node
		internal void AppendXMLImport(string strContent)
		{
			XmlNode xn = this.CreateNode(XmlNodeType.Element, "IMPORT", "");
			XmlAttribute xa = xn.Attributes.Append(this.CreateAttribute("CONTENT"));
			xa.InnerText = strContent;
			// Works like AppendXMLExport but creates an IMPORT element.
			this.DocumentElement.AppendChild(xn);
		}

		// append one node
		internal void AppendXMLTrapType(string id,string name, string description, string enterprise, string variables)
		{
			// Every field, including the description, is stored as an attribute, and no duplicate
			// check is made here.
			XmlNode xn = this.CreateNode(XmlNodeType.Element, "TRAP-TYPE", "");
			XmlAttribute xa = xn.Attributes.Append(this.CreateAttribute("NAME"));
			xa.InnerText = name;

			xa = xn.Attributes.Append(this.CreateAttribute("ID"));
			xa.InnerText = id;

			xa = xn.Attributes.Append(this.CreateAttribute("DESCRIPTION"));
			xa.InnerText = description;

			xa = xn.Attributes.Append(this.CreateAttribute("ENTERPRISE"));
			xa.InnerText = enterprise;

			xa = xn.Attributes.Append(this.CreateAttribute("VARIABLE"));
			xa.InnerText = variables;

			// The first trap creates a TRAPTYPES container at the end of the root, and later traps
			// join that container.
			if (this.SelectNodes("descendant::TRAPTYPES").Count > 0)
			{
				XmlNode nodes = this.SelectSingleNode("descendant::TRAPTYPES");
				nodes.AppendChild(xn);
			}
			else
			{
				XmlNode nodes = this.CreateNode(XmlNodeType.Element, "TRAPTYPES", "");
				nodes.AppendChild(xn);
				this.DocumentElement.AppendChild(nodes);
			}
		}

		// append one node
		internal void AppendXMLNotifyType(string oid, string name, string objects,string description,string status,string reference,string type)
		{
			// A notification is skipped when OIDExist already finds its OID under NODES.
			if (this.OIDExist(oid))
				return;
			//first,append one node
			XmlNode xn = this.CreateNode(XmlNodeType.Element, "NOTIFICATION-TYPE", "");
			XmlAttribute xa = xn.Attributes.Append(this.CreateAttribute("NAME"));
			xa.InnerText = name;

			xa = xn.Attributes.Append(this.CreateAttribute("OID"));
			xa.InnerText = oid;

			xa = xn.Attributes.Append(this.CreateAttribute("TYPE"));
			xa.InnerText = type;
			
			XmlElement content = this.CreateElement("DESCRIPTION", "");
			content.InnerText = description;
			xn.AppendChild(content);
			
			content = this.CreateElement("OBJECTS","");
			content.InnerText = objects;
			xn.AppendChild(content);

			content = this.CreateElement("STATUS", "");
			content.InnerText = status;
			xn.AppendChild(content);
				
			content = this.CreateElement("REFERENCE", "");
			content.InnerText = reference;
			xn.AppendChild(content);
				
			// Without NODES the fully built element is dropped.
			XmlNode nodes;
			if (this.SelectNodes("descendant::NODES").Count > 0)
				nodes = this.SelectSingleNode("descendant::NODES");
			else 
				return;
			nodes.AppendChild(xn);
		}

		// append one node
		internal void AppendXMLObjectGroup(string oid, string name, string objects, string description, string status, string type)
		{
			// Object groups follow the same duplicate-OID skip as notifications.
			if (this.OIDExist(oid))
				return;
			//first,append one node
			XmlNode xn = this.CreateNode(XmlNodeType.Element, "OBJECT-GROUP", "");
			XmlAttribute xa = xn.Attributes.Append(this.CreateAttribute("NAME"));
			xa.InnerText = name;

			xa = xn.Attributes.Append(this.CreateAttribute("OID"));
			xa.InnerText = oid;

			xa = xn.Attributes.Append(this.CreateAttribute("TYPE"));
			xa.InnerText = type;
			
			XmlElement content = this.CreateElement("DESCRIPTION", "");
			content.InnerText = description;
			xn.AppendChild(content);
			
			content = this.CreateElement("OBJECTS","");
			content.InnerText = objects;
			xn.AppendChild(content);

			content = this.CreateElement("STATUS", "");
			content.InnerText = status;
			xn.AppendChild(content);

			XmlNode nodes;
			if (this.SelectNodes("descendant::NODES").Count > 0)
				nodes = this.SelectSingleNode("descendant::NODES");
			else 
				return;
			nodes.AppendChild(xn);
		}

		//check child node has this name
		public bool FindChildNodeByAttibute(string strName, XmlNode ParentNode, ref XmlNode ChildNode)
		{
			// Scans ParentNode's children from last to first, so the latest child carrying the
			// NAME wins; ChildNode is set only on a match and otherwise keeps the value it had.
			if (ParentNode.HasChildNodes) 
			{
				for (int i = ParentNode.ChildNodes.Count - 1; i >= 0; i--) 
				{
					XmlNode node = ParentNode.ChildNodes[i];
					if (node.Attributes.GetNamedItem("NAME").InnerText == strName)
					{
						//match Name
						ChildNode = node;
						return true;
					}
				}
			}
			return false;
		}

		//check child node has this name
		public bool NodeNameExist(string strName)
		{
			// Uses the same backward scan as FindChildNodeByAttibute, limited to the first NODES
			// element; returns false when NODES is missing or empty.
			XmlNode nodes;
			if (this.SelectNodes("descendant::NODES").Count > 0)
			{
				nodes = this.SelectSingleNode("descendant::NODES");
			}
			else
			{
				return false;
			}
			if (nodes.HasChildNodes) 
			{
				for (int i = nodes.ChildNodes.Count - 1; i >= 0; i--) 
				{
					XmlNode node = nodes.ChildNodes[i];
					if (node.Attributes.GetNamedItem("NAME").InnerText == strName)
					{
						//match Name
						return true;
					}
				}
			}
			return false;
		}

		//check child node has this OID
		public bool OIDExist(string strOID)
		{
			XmlNode nodes;
			if (this.SelectNodes("descendant::NODES").Count > 0)
			{
				nodes = this.SelectSingleNode("descendant::NODES");
			}
			else
			{
				return false;
			}
			if (nodes.HasChildNodes) 
			{
				for (int i = nodes.ChildNodes.Count - 1; i >= 0; i--) 
				{
					XmlNode node = nodes.ChildNodes[i];
					if (node.Attributes.GetNamedItem("OID").InnerText == strOID)
					{
						//match OID
						return true;
					}
				}
			}
			return false;
		}

		//find the node with this OID
		public bool FindNodeByOID(string strOID,ref XmlNode fNode)
		{
			// Works like OIDExist but hands back the matching node; fNode is left unchanged when
			// the result is false.
			XmlNode nodes;
			if (this.SelectNodes("descendant::NODES").Count > 0)
			{
				nodes = this.SelectSingleNode("descendant::NODES");
			}
			else
			{
				return false;
			}
			if (nodes.HasChildNodes) 
			{
				for (int i = nodes.ChildNodes.Count - 1; i >= 0; i--) 
				{
					XmlNode node = nodes.ChildNodes[i];
					if (node.Attributes.GetNamedItem("OID").InnerText == strOID)
					{
						//match OID
						fNode = node;
						return true;
					}
				}
			}
			return false;
		}

		//return the node's OID with this node's name
		public bool GetNodeIDByName(string strName, ref string oid)
		{
			// The single space fails the digit test below, so an unknown name returns false with
			// oid left as " ".
			oid = " ";
			XmlNode nodes = this.SelectSingleNode("descendant::NODES");
			if (nodes.HasChildNodes) 
			{
				for (int i = nodes.ChildNodes.Count - 1; i >= 0; i--) 
				{
					XmlNode node = nodes.ChildNodes[i];
					if (node.Attributes.GetNamedItem("NAME").InnerText == strName)
					{
						//match Name
						oid = node.Attributes.GetNamedItem("OID").InnerText;
						break;
					}
				}
			}
			// A found OID counts only when it starts with a digit; on the seed document, "iso"
			// yields "1" and true.
			if (Char.IsDigit(oid,0))
				return true;
			return false;
		}
	}
}
