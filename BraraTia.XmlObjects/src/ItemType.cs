/*
 * Wraps one object and its runtime type to answer the reflection questions of XML mapping: which
 * public instance members persist, what XML name each one has, and how to read or write a member
 * by name. GetValueEx turns simple values into strings through SerializeHelper, escaped unless the
 * member is a node. SetValue converts incoming strings to the member's type. Name lookups accept
 * either the CLR name or the [MappingTo] name, and search properties before fields.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Security;

namespace BraraTia.XmlObjects
{
	/// <summary>
	/// ItemType 数据对象的类型程序模型（反射）
	/// </summary>
	public class ItemType
	{
		private const BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance;
		private object mItem;
		private Type mType;
		public ItemType(object item)
		{
			mItem = item;
			// A null item maps to object, which has no public instance properties or fields, so
			// member lists are empty and name lookups find nothing.
			mType = item == null ? typeof(object) : item.GetType();
		}
		#region 映射名称
		public static string GetMappingName(Type type)
		{
			return MappingName(type);
		}
		public string GetMappingName()
		{
			return MappingName(mType);
		}
		public string GetMappingName(string memberName)
		{
			MemberInfo[] members = mType.GetMember(memberName,Flags);
			// Only the first match is used, and a name with no member comes back unchanged, e.g.
			// "Age" stays "Age".
			return members.Length > 0 ? MappingName(members[0]) : memberName;
		}
		private static string MappingName(MemberInfo member)
		{
			MappingToAttribute att = (MappingToAttribute)Attribute.GetCustomAttribute(member,typeof(MappingToAttribute));
			return att == null ? member.Name : att.Name;
		}
		#endregion
		#region 特性
		public KeyAttribute GetKeyAttribute()
		{
			return (KeyAttribute)Attribute.GetCustomAttribute(mType,typeof(KeyAttribute));
		}
		public XmlItemTypeAttribute GetXmlItemTypeAttribute(Type collectionType)
		{
			return (XmlItemTypeAttribute)Attribute.GetCustomAttribute(collectionType,typeof(XmlItemTypeAttribute));
		}
		public bool IsDirectCollection(Type collectionType)
		{
			XmlItemTypeAttribute att = GetXmlItemTypeAttribute(collectionType);
			return att != null && att.Direct;
		}
		public bool IsMappingAsNode(PropertyInfo p)
		{
			return p.IsDefined(typeof(MappingAsNodeAttribute),true);
		}
		public bool IsMappingAsNode(FieldInfo f)
		{
			return f.IsDefined(typeof(MappingAsNodeAttribute),true);
		}
		#endregion
		#region 成员列表
		private static bool IsPersistent(MemberInfo m)
		{
			return !m.IsDefined(typeof(NonPersistentAttribute),true);
		}
		private static bool IsXmlItem(Type t)
		{
			return typeof(XmlItem).IsAssignableFrom(t);
		}
		/// <summary>
		/// 可读写、非索引器、未标记NonPersistent的公共属性
		/// </summary>
		public PropertyInfo[] GetPersistentProperties()
		{
			return (PropertyInfo[])Persistent(mType.GetProperties(Flags),typeof(PropertyInfo),false);
		}
		public FieldInfo[] GetPersistentFields()
		{
			return (FieldInfo[])Persistent(mType.GetFields(Flags),typeof(FieldInfo),false);
		}
		public PropertyInfo[] GetXmlItemProperties()
		{
			return (PropertyInfo[])Persistent(mType.GetProperties(Flags),typeof(PropertyInfo),true);
		}
		public FieldInfo[] GetXmlItemFields()
		{
			return (FieldInfo[])Persistent(mType.GetFields(Flags),typeof(FieldInfo),true);
		}
		/// <summary>
		/// 筛选要保存的成员，xmlItemOnly时只留XmlItem类型的
		/// </summary>
		private static Array Persistent(MemberInfo[] members,Type memberType,bool xmlItemOnly)
		{
			ArrayList list = new ArrayList();
			for ( int i=0;i<members.Length;i++ )
			{
				PropertyInfo p = members[i] as PropertyInfo;
				// Fields always pass. A property needs both accessors and no index parameters, so
				// a read-only property or an indexer is never saved.
				bool readWrite = p == null || (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0);
				// With xmlItemOnly false every persistent member is kept, XmlItem-typed ones
				// included. With true, only members whose declared type derives from XmlItem
				// remain.
				if ( readWrite && IsPersistent(members[i]) && (!xmlItemOnly || IsXmlItem(TypeOf(members[i]))) )
				{
					list.Add(members[i]);
				}
			}
			return list.ToArray(memberType);
		}
		/// <summary>
		/// 按成员名或映射名查找
		/// </summary>
		private MemberInfo Find(string name)
		{
			foreach ( MemberInfo m in Members() )
			{
				if ( m.Name == name || MappingName(m) == name )
				{
					return m;
				}
			}
			return null;
		}
		private ArrayList Members()
		{
			ArrayList members = new ArrayList(GetPersistentProperties());
			members.AddRange(GetPersistentFields());
			return members;
		}
		private static Type TypeOf(MemberInfo m)
		{
			return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
		}
		public Type GetType(string name)
		{
			MemberInfo m = Find(name);
			return m == null ? null : TypeOf(m);
		}
		/// <summary>
		/// 直接集合：按元素映射名找到集合成员，fieldName改为成员名
		/// </summary>
		public Type GetCollectionType(ref string fieldName)
		{
			// Matches a member whose type carries [XmlItemType] with Direct set and whose item
			// type maps to fieldName. For example, a member Orders whose item type maps to "Order"
			// turns fieldName "Order" into "Orders". With no match it returns null and leaves
			// fieldName unchanged.
			foreach ( MemberInfo m in Members() )
			{
				XmlItemTypeAttribute att = GetXmlItemTypeAttribute(TypeOf(m));
				if ( att != null && att.Direct && GetMappingName(att.XmlItemType) == fieldName )
				{
					fieldName = m.Name;
					return TypeOf(m);
				}
			}
			return null;
		}
		#endregion
		#region 取值
		public object GetValue(string name)
		{
			MemberInfo m = Find(name);
			return m == null ? null : Get(m);
		}
		public object GetValue(FieldInfo f)
		{
			return f.GetValue(mItem);
		}
		public object GetValue(PropertyInfo p)
		{
			return p.GetValue(mItem,null);
		}
		private object Get(MemberInfo m)
		{
			return m is FieldInfo ? GetValue((FieldInfo)m) : GetValue((PropertyInfo)m);
		}
		public object GetValueEx(FieldInfo f)
		{
			return ValueEx(GetValue(f),IsMappingAsNode(f));
		}
		public object GetValueEx(PropertyInfo p)
		{
			return ValueEx(GetValue(p),IsMappingAsNode(p));
		}
		/// <summary>
		/// 写入XML的值：对象原样返回，其它转为字符串，属性值需转义（子节点内容写入节点时转义）
		/// </summary>
		private static object ValueEx(object value,bool asNode)
		{
			if ( value == null || value is XmlItem || value is XmlItemCollection )
			{
				return value;
			}
			string s = SerializeHelper.GetSerializeValue(value).ToString();
			// Escape turns < > & " and ' into entities, so a value a<b is stored as a&lt;b inside
			// the attribute quotes.
			return asNode ? s : SecurityElement.Escape(s);
		}
		#endregion
		#region 赋值
		/// <summary>
		/// 按名称赋值，字符串转换为成员类型；找不到的名称忽略
		/// </summary>
		public void SetValue(string name,object value)
		{
			MemberInfo m = Find(name);
			if ( m == null )
			{
				return;
			}
			Type t = TypeOf(m);
			// Only strings are converted. Any other value, such as an object decoded from
			// "Object:", is assigned as is and must already fit the member type.
			if ( value is string && t != typeof(string) && t != typeof(object) )
			{
				// A Nullable<T> member converts to T, so an int? member takes "5" as 5.
				t = Nullable.GetUnderlyingType(t) != null ? Nullable.GetUnderlyingType(t) : t;
				// Enum names parse case-sensitively, and numeric strings work too. Other types
				// convert with the invariant culture, so "1.5" means one and a half on any locale.
				// Text that does not parse throws out of SetValue.
				value = t.IsEnum ? Enum.Parse(t,(string)value) : Convert.ChangeType(value,t,CultureInfo.InvariantCulture);
			}
			if ( m is FieldInfo )
			{
				((FieldInfo)m).SetValue(mItem,value);
			}
			else
			{
				((PropertyInfo)m).SetValue(mItem,value,null);
			}
		}
		#endregion
	}
}
