/*
 * Declares the attributes that ItemType reads by reflection to map objects to XML. They set the
 * XML name of a class or member, mark members written as child nodes or left out, name the key of
 * a class, and give the item type of a collection class along with its Direct flag.
 */
using System;

namespace BraraTia.XmlObjects
{
	#region KeyAttribute 键值成员
	[AttributeUsage(AttributeTargets.Class)]
	public class KeyAttribute : Attribute
	{
		private string mName;
		public KeyAttribute(string name)
		{
			mName = name;
		}
		public string Name
		{
			get { return mName; }
		}
	}
	#endregion
	#region MappingToAttribute 映射的XML名称
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
	public class MappingToAttribute : Attribute
	{
		private string mName;
		public MappingToAttribute(string name)
		{
			mName = name;
		}
		public string Name
		{
			get { return mName; }
		}
	}
	#endregion
	#region MappingAsNodeAttribute 写成子节点而非属性
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class MappingAsNodeAttribute : Attribute
	{
	}
	#endregion
	#region NonPersistentAttribute 不保存到XML
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class NonPersistentAttribute : Attribute
	{
	}
	#endregion
	#region XmlItemTypeAttribute 集合的元素类型
	[AttributeUsage(AttributeTargets.Class)]
	public class XmlItemTypeAttribute : Attribute
	{
		/// <summary>
		/// Set only through the constructor. GetCollectionType compares the mapping name of this
		/// type with an element name to find a direct collection member.
		/// </summary>
		private Type mXmlItemType;
		private bool mDirect;
		public XmlItemTypeAttribute(Type itemType)
		{
			mXmlItemType = itemType;
		}
		public Type XmlItemType
		{
			get { return mXmlItemType; }
		}
		/// <summary>
		/// Direct 元素直接写在父节点下，不写集合节点
		/// </summary>
		public bool Direct
		{
			get { return mDirect; }
			set { mDirect = value; }
		}
	}
	#endregion
}
