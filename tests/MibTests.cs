/*
 * Tests MibReader on MIB files that sit beside the test binaries. They check the XML it builds for
 * each kind of definition and how Process resolves a parent name that a later file gives. They
 * also check the error text in each case and the lookups MibXmlDoc offers by name and by OID.
 */
using System;
using System.IO;
using System.Xml;
using SnmpSource.Mib;
using Xunit;

namespace SnmpSource.Tests
{
	public class MibTests
	{
		/// <summary>
		/// Test MIB files are found in the directory the tests run from.
		/// </summary>
		static string Data(string file)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
		}

		/// <summary>
		/// If a path matches nothing, SelectSingleNode returns null, so the test fails with an
		/// exception rather than an assert.
		/// </summary>
		static string Attribute(XmlNode doc, string path, string name)
		{
			return doc.SelectSingleNode(path).Attributes[name].Value;
		}

		[Fact]
		public void ReadBuildsTheDocumentOfEveryKind()
		{
			MibReader reader = new MibReader();
			reader.Read(Data("TEST-MIB.mib"));
			MibXmlDoc doc = reader.XmlDocBuffer;

			// Read alone, without Process, already fills the document when every parent name is
			// defined in the same file.
			Assert.Equal("", reader.ErrMsg);
			Assert.Equal("TEST-MIB", Attribute(doc, "/MIB/MODULE", "NAME"));
			Assert.Equal("testRoot ;", Attribute(doc, "/MIB/EXPORT", "CONTENT"));
			Assert.StartsWith("OBJECT-TYPE, NOTIFICATION-TYPE FROM SNMPv2-SMI", Attribute(doc, "/MIB/IMPORT", "CONTENT"));
			Assert.Equal("1.3.6", Attribute(doc, "/MIB/NODES/NODE[@NAME='dod']", "OID"));
			Assert.Equal("1.3.6.1.4.1.424242", Attribute(doc, "/MIB/NODES/NODE[@NAME='testRoot']", "OID"));
			Assert.Equal("1.3.6.1.4.1.424242.1", Attribute(doc, "/MIB/NODES/SCALAR[@NAME='testLevel']", "OID"));
			Assert.Equal("1.3.6.1.4.1.424242.5", Attribute(doc, "/MIB/NODES/NODE[@NAME='test:node']", "OID"));
			Assert.Equal("\"Level setting.\"", doc.SelectSingleNode("/MIB/NODES/SCALAR[@NAME='testLevel']/DESCRIPTION").InnerText);
			Assert.Equal("SEQUENCE OF TestEntry", doc.SelectSingleNode("/MIB/NODES/TABLE[@NAME='testTable']/SYNTAX").InnerText);
			// A column of testTable takes the table's OID plus two more arcs, here
			// 1.3.6.1.4.1.424242.2 becoming .2.1.1.
			Assert.Equal("1.3.6.1.4.1.424242.2.1.1", Attribute(doc, "/MIB/NODES/SCALAR[@NAME='testIndex']", "OID"));
			Assert.Equal("1.3.6.1.4.1.424242.3", Attribute(doc, "/MIB/NODES/NOTIFICATION-TYPE[@NAME='testEvent']", "OID"));
			Assert.Equal("testLevel , testIndex", doc.SelectSingleNode("/MIB/NODES/OBJECT-GROUP[@NAME='testGroup']/OBJECTS").InnerText);
			// Trap types sit under TRAPTYPES, apart from NODES, which is why NodeNameExist does
			// not find testTrap further below.
			XmlNode trap = doc.SelectSingleNode("/MIB/TRAPTYPES/TRAP-TYPE[@NAME='testTrap']");
			Assert.Equal("1", trap.Attributes["ID"].Value);
			Assert.Equal("testRoot", trap.Attributes["ENTERPRISE"].Value);
			Assert.Equal("testLevel , testIndex", trap.Attributes["VARIABLE"].Value);
		}

		[Fact]
		public void ProcessResolvesNamesThatALaterFileGives()
		{
			MibReader reader = new MibReader();
			reader.Read(Data("TEST-CHILD-MIB.mib"));
			// Reading the child first leaves an error from Read. After the parent file is read and
			// Process runs, ErrMsg is empty and childNode has its OID.
			Assert.Equal("Cannot find object ID for 'testRoot'.", reader.ErrMsg);
			reader.Read(Data("TEST-MIB.mib"));
			reader.Process();

			Assert.Equal("", reader.ErrMsg);
			string oid = "";
			Assert.True(reader.XmlDocBuffer.GetNodeIDByName("childNode", ref oid));
			Assert.Equal("1.3.6.1.4.1.424242.9", oid);

			// ClearBuffer empties the document, so its nodes no longer resolve.
			reader.ClearBuffer();
			Assert.False(reader.XmlDocBuffer.NodeNameExist("childNode"));
		}

		[Fact]
		public void ProcessListsNamesThatStayUnknown()
		{
			MibReader reader = new MibReader();
			reader.Read(Data("TEST-CHILD-MIB.mib"));
			reader.Process();
			// When the parent is never read, Process reports the name in words that differ from
			// Read's message in case and in the final period.
			Assert.Equal("Cannot find Object ID for 'testRoot'", reader.ErrMsg);
		}

		[Fact]
		public void ReadNamesAMissingFile()
		{
			string missing = Data("NO-SUCH-MIB.mib");
			ApplicationException e = Assert.Throws<ApplicationException>(() => new MibReader().Read(missing));
			Assert.EndsWith(" Current Mib File=" + missing, e.Message);
		}

		[Fact]
		public void LookupsFindNodesByNameAndOid()
		{
			MibReader reader = new MibReader();
			reader.Read(Data("TEST-MIB.mib"));
			MibXmlDoc doc = reader.XmlDocBuffer;
			string oid = "";
			XmlNode found = null;

			Assert.True(doc.GetNodeIDByName("testTable", ref oid));
			Assert.Equal("1.3.6.1.4.1.424242.2", oid);
			Assert.False(doc.GetNodeIDByName("noSuchName", ref oid));
			Assert.True(doc.FindNodeByOID("1.3.6.1.4.1.424242.3", ref found));
			Assert.Equal("testEvent", found.Attributes["NAME"].Value);
			Assert.False(doc.FindNodeByOID("1.3.6.1.4.1.424242.99", ref found));
			Assert.True(doc.OIDExist("1.3.6.1.4.1.424242.4"));
			Assert.False(doc.OIDExist("1.3.6.1.4.1.424242.99"));
			Assert.True(doc.NodeNameExist("testGroup"));
			Assert.False(doc.NodeNameExist("testTrap"));
			// The lookup is by NAME under /MIB/NODES, and found receives the matching element,
			// whose element name is its kind.
			Assert.True(doc.FindChildNodeByAttibute("testLevel", doc.SelectSingleNode("/MIB/NODES"), ref found));
			Assert.Equal("SCALAR", found.Name);
			Assert.False(doc.FindChildNodeByAttibute("noSuchName", doc.SelectSingleNode("/MIB/NODES"), ref found));
		}
	}
}
