/*
 * Root object that holds every type table. Its collection returns a table by position or by name,
 * and the name lookup gives null when no table matches.
 */
using BraraTia.XmlObjects;

namespace BraraTia.zkCRM.XmlObject
{
	/// <summary>
	/// 全部类型表
	/// </summary>
	public class XmlDataTypeSet : XmlItem
	{
		public XmlDataTypeTableCollection Tables = new XmlDataTypeTableCollection();
	}

	[XmlItemType(typeof(XmlDataTypeTable))]
	public class XmlDataTypeTableCollection : XmlItemCollection
	{
		public XmlDataTypeTable this[int index]
		{
			get { return (XmlDataTypeTable)GetItem(index); }
		}

		// 按表名查找，没有则返回 null
		public XmlDataTypeTable this[string name]
		{
			get { return (XmlDataTypeTable)GetItem(name); }
		}
	}
}
