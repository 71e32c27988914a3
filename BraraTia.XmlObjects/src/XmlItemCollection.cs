/*
 * Base list of XmlItem objects that writes itself as one XML element. Its own persistent scalar
 * members become attributes, and each item's XML follows as a child. FromAttribute reads those
 * attributes back onto the collection's members but adds no items.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Xml;

namespace BraraTia.XmlObjects
{
	/// <summary>
	/// XmlItemCollection XmlItem集合，子类用 [XmlItemType] 指明元素类型
	/// </summary>
	public class XmlItemCollection
	{
		protected ArrayList InnerList = new ArrayList();
		public XmlItemCollection()
		{}
		#region 集合操作（Count/GetItem/Add/Clear 由XmlItem反射调用）
		public int Count
		{
			get { return InnerList.Count; }
		}
		public XmlItem GetItem(int index)
		{
			return (XmlItem)InnerList[index];
		}
		public int Add(XmlItem item)
		{
			return InnerList.Add(item);
		}
		public void Clear()
		{
			InnerList.Clear();
		}
		/// <summary>
		/// 按键值([Key])查找，没有则返回null
		/// </summary>
		protected XmlItem GetItem(string key)
		{
			foreach ( XmlItem item in InnerList )
			{
				// The first item whose KeyValue equals key wins, so a later duplicate is never
				// returned.
				if ( item.KeyValue == key )
				{
					return item;
				}
			}
			return null;
		}
		#endregion
		#region Xml
		/// <summary>
		/// 从节点属性设置集合自身的属性
		/// </summary>
		public bool FromAttribute(XmlNode node)
		{
			if ( node == null || node.Attributes == null )
			{
				// False means nothing was read: there was no node, or the node had no attribute
				// collection.
				return false;
			}
			ItemType itemType = new ItemType(this);
			foreach ( XmlAttribute att in node.Attributes )
			{
				// "Object:" values are decoded before assignment, and attributes with no matching
				// member are skipped by SetValue.
				itemType.SetValue(att.Name,att.Value.StartsWith("Object:") ? SerializeHelper.DecodeToObject(att.Value) : att.Value);
			}
			return true;
		}
		public string ToXmlString()
		{
			ItemType itemType = new ItemType(this);
			string nodeName = itemType.GetMappingName();
			StringBuilder stb = new StringBuilder("<" + nodeName);
			ArrayList members = new ArrayList(itemType.GetPersistentProperties());
			members.AddRange(itemType.GetPersistentFields());
			foreach ( MemberInfo m in members )
			{
				object value = m is FieldInfo ? itemType.GetValueEx((FieldInfo)m) : itemType.GetValueEx((PropertyInfo)m);
				// Null members are left out, and nested item or collection members are not written
				// as attributes.
				if ( value != null && !(value is XmlItem) && !(value is XmlItemCollection) )
				{
					stb.AppendFormat(" {0}=\"{1}\"",itemType.GetMappingName(m.Name),value);
				}
			}
			stb.Append(">");
			foreach ( XmlItem item in InnerList )
			{
				stb.Append(item.ToXmlString());
			}
			stb.Append("</" + nodeName + ">");
			return stb.ToString();
		}
		#endregion
	}
}
