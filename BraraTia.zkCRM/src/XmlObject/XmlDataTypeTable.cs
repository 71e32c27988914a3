/*
 * A type table with a name, a caption and its XmlDataType entries. The Key attribute names Name as
 * its key, and the entries are read by position.
 */
using BraraTia.XmlObjects;

namespace BraraTia.zkCRM.XmlObject
{
	/// <summary>
	/// 类型表及其类型
	/// </summary>
	[Key("Name")]
	public class XmlDataTypeTable : XmlItem
	{
		public string Name = "";
		public string Caption = "";
		public XmlDataTypeCollection DataTypes = new XmlDataTypeCollection();
	}

	[XmlItemType(typeof(XmlDataType))]
	public class XmlDataTypeCollection : XmlItemCollection
	{
		public XmlDataType this[int index]
		{
			get { return (XmlDataType)GetItem(index); }
		}
	}
}
