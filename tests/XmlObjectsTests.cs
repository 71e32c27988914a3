/*
 * Tests the XML object mapping with small item types whose attributes rename nodes or members,
 * pick a key member, set a collection's item type, write a member as a child node or leave it out.
 * TDoc.Make builds a document with strings that need escaping, nested items and a keyed
 * collection. Check asserts that a parsed copy matches it, with the non-persistent member left at
 * its default. The tests round-trip through ToXmlString and FromXmlString, a message pack, a
 * property list and the file helpers.
 */
using System;
using System.IO;
using System.Xml;
using BraraTia.XmlObjects;
using Xunit;

namespace Tests
{
	[MappingTo("Sub")]
	public class TSub : XmlItem { public int N; }
	[Key("Name")]
	public class TRow : XmlItem { public TSub Sub = new TSub(); public string Name = ""; public decimal Price; }
	[XmlItemType(typeof(TRow))]
	public class TRows : XmlItemCollection
	{
		public TRow this[int i] { get { return (TRow)GetItem(i); } }
		public TRow this[string key] { get { return (TRow)GetItem(key); } }
	}
	/// <summary>
	/// Direct writes rows straight under the owner's node with no element for the collection, so
	/// TList's XML starts with TList and then TRow.
	/// </summary>
	[XmlItemType(typeof(TRow), Direct = true)]
	public class TDirectRows : XmlItemCollection { }
	public class TList : XmlItem { public TDirectRows Items = new TDirectRows(); }
	[MappingTo("Doc")]
	public class TDoc : XmlItem
	{
		public string Plain = "";
		[MappingTo("b")] public bool Flag;
		public DayOfWeek Day;
		public double Pi;
		[MappingAsNode] public string Note = "";
		[NonPersistent] public string Temp = "";
		public int Size { get; set; }
		public TSub Sub = new TSub();
		public TRows Rows;

		public static TDoc Make()
		{
			// Plain and Note hold a quote, a less-than sign and an ampersand to exercise escaping
			// in an attribute and in node text; Temp must not survive a round trip.
			TDoc d = new TDoc { Plain = "a\"<&", Flag = true, Day = DayOfWeek.Friday, Pi = Math.PI, Note = "n<&", Temp = "t", Size = 7 };
			d.Sub.N = 3;
			d.Rows = new TRows();
			d.Rows.Add(new TRow { Name = "k1", Price = 1.5m });
			d.Rows[0].Sub.N = 4;
			d.Rows.Add(new TRow { Name = "k2", Price = 2m });
			return d;
		}
		public void Check()
		{
			Assert.Equal("a\"<&", Plain);
			Assert.True(Flag);
			Assert.Equal(DayOfWeek.Friday, Day);
			Assert.Equal(Math.PI, Pi);
			Assert.Equal("n<&", Note);
			Assert.Equal("", Temp);
			Assert.Equal(7, Size);
			Assert.Equal(3, Sub.N);
			Assert.Equal(2, Rows.Count);
			Assert.Equal("k1", Rows[0].Name);
			Assert.Equal(4, Rows[0].Sub.N);
			Assert.Equal(2m, Rows["k2"].Price);
			Assert.Null(Rows["none"]);
		}
	}

	public class XmlObjectsTests
	{
		[Fact]
		public void ItemRoundTrip()
		{
			string xml = TDoc.Make().ToXmlString();
			// Flag is written under its mapped name b, as lowercase true.
			Assert.Contains(" b=\"true\"", xml);
			Assert.Contains("<Note>n&lt;&amp;</Note>", xml);
			Assert.DoesNotContain("Temp", xml);
			TDoc d = new TDoc();
			Assert.True(d.FromXmlString(xml));
			d.Check();
			// A clone parses into itself, not into the item it was cloned from.
			TDoc c = (TDoc)d.Clone();
			Assert.True(c.FromXmlString("<Doc Plain=\"x\" />"));
			Assert.Equal("x", c.Plain);
			// Running Check on d again after the clone was changed shows that the clone and d
			// share no parsed state.
			d.Check();
		}

		[Fact]
		public void DirectCollectionRoundTrip()
		{
			TList l = new TList();
			l.Items.Add(new TRow { Name = "x" });
			l.Items.Add(new TRow { Name = "y" });
			string xml = l.ToXmlString();
			Assert.StartsWith("<TList><TRow ", xml);
			TList r = new TList();
			r.FromXmlString(xml);
			Assert.Equal(2, r.Items.Count);
			Assert.Equal("y", ((TRow)r.Items.GetItem(1)).Name);
		}

		[Fact]
		public void MessagePack()
		{
			// ToString wraps the document with a type label, and parsing the pack gives back both
			// the label and the document text.
			string s = new XmlMessagePack().ToString(TDoc.Make(), "Save");
			XmlMessagePack p = new XmlMessagePack(s);
			Assert.Equal("Save", p.Type);
			TDoc d = new TDoc();
			Assert.True(d.FromXmlString(p.Message));
			d.Check();
		}

		[Fact]
		public void PropertyList()
		{
			XmlPropertyList l = new XmlPropertyList { NodeName = "Opt" };
			l["a"] = "1&\"2";
			l["b"] = true;
			l["c"] = new int[] { 4, 5 };
			XmlPropertyList r = new XmlPropertyList();
			// The list is written as one node and read back from that node's attributes; the test
			// checks key order, a string with an ampersand and a quote, a bool read back as the
			// string true, and an int array.
			Assert.True(r.FromAttribute(XmlHelper.BuildNode(l.ToXmlString())));
			Assert.Equal(new[] { "a", "b", "c" }, r.GetAllKeys());
			Assert.Equal("1&\"2", r[0]);
			Assert.Equal("true", r["b"]);
			Assert.Equal(new int[] { 4, 5 }, (int[])r["c"]);
		}

		[Fact]
		public void HelperOnFileAndLoad()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "<root><a><Doc Plain=\"old\" /></a><Doc Plain=\"two\" /><x>1</x></root>");
			// The first Doc in document order is replaced, by the root element of a string with a declaration.
			XmlDocument doc = XmlHelper.ReplaceNode(file, "Doc", "<?xml version=\"1.0\"?>" + TDoc.Make().ToXmlString());
			// The second child still has Plain two, so only the first Doc, the one nested in a,
			// was replaced.
			Assert.Equal("two", doc.DocumentElement.ChildNodes[1].Attributes["Plain"].Value);
			doc.Save(file);
			Assert.Equal("1", XmlHelper.GetInnerValue(File.ReadAllText(file), "x"));
			Assert.Equal("a\"<&", XmlHelper.GetNode(doc, "Doc").Attributes["Plain"].Value);
			TDoc d = new TDoc();
			Assert.True(d.Load(file));
			d.Check();
			File.Delete(file);
			// Load returns false once the file no longer exists.
			Assert.False(new TDoc().Load(file));
		}
	}
}
