/*
 * Base class for objects that map themselves to and from XML by reflection. Each instance holds an
 * ItemType built over itself, which supplies the mapping name, member types, values and attributes
 * that all reading and writing go through. Reading parses a string or file, finds the node with
 * the mapping name and walks it with FromNode, which sets values from attributes and then from
 * child elements, recursing into nested XmlItem and XmlItemCollection members. Writing builds the
 * text by hand: GetXmlString emits the start tag with attributes and node-mapped values, then
 * nested items, then collections, then the end tag.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Xml;

namespace BraraTia.XmlObjects
{
	public class XmlItem : ICloneable,IDisposable,IXmlObject
	{
#region 内部局部变量名
		/// <summary>
		/// Reflection view over this instance; Clone rebuilds it so a copy reads and writes its own
		/// members rather than the original's.
		/// </summary>
		protected ItemType InnerItemType;
		/// <summary>
		/// mXmlFile 
		/// </summary>
		private string mXmlFile = "";
#endregion
#region 构造函数
		public XmlItem()
		{
			InnerItemType = new ItemType(this);
		}
#endregion
		#region 获取键值
		[NonPersistent]
		internal virtual string KeyValue
		{
			get
			{
				// Stays empty unless ItemType reports a KeyAttribute with a non-empty Name;
				// otherwise the value found under that name is turned into text with ToString.
				string keyValue = string.Empty;
				KeyAttribute keyAttribute = InnerItemType.GetKeyAttribute();
				if ( keyAttribute != null && keyAttribute.Name != "" )
				{
					keyValue = InnerItemType.GetValue(keyAttribute.Name).ToString();
				}
				return keyValue;
			}
		}
		#endregion
		#region Xml文档操作
		/// <summary>
		/// 从XML字符串设置属性
		/// </summary>
		/// <param name="sXml">XML字符串</param>
		public bool FromXmlString(string sXml)
		{
			// The type's mapping name is the node searched for, and the first node of that name
			// anywhere in the string is read, not necessarily the root.
			return FromXmlString(sXml,InnerItemType.GetMappingName());
		}
		public bool FromXmlString(string sXml,string nodeName)
		{
			// Malformed XML makes LoadXml throw; only a missing node gives false.
			XmlNode node = XmlHelper.GetNode(sXml,nodeName);
			if ( node != null )
			{
				return FromNode(this.InnerItemType,node);
			}
			return false;
		}
		public bool FromAttribute(XmlNode node)
		{
			return FromAttribute(this.InnerItemType,node);
		}
		/// <param name="itemType">实例可表示的数据类型程序模型</param>
		internal bool FromAttribute(ItemType itemType,XmlNode node)
		{
			// False only for a null node or one without an attribute collection, such as a text
			// node; otherwise every attribute is assigned by its name and the result is true.
			if ( node == null || node.Attributes == null ) 
			{
				return false;
			}
			for ( int i=0;i<node.Attributes.Count;i++ )
			{
				XmlAttribute att = node.Attributes[i];
				// A value starting with "Object:" is passed to SerializeHelper.DecodeToObject and
				// the decoded object is stored in place of the text.
				if ( att.Value.StartsWith("Object:") )
				{
					object o = SerializeHelper.DecodeToObject(att.Value);
					itemType.SetValue(att.Name,o);
				}
				else
				{
					itemType.SetValue(att.Name,att.Value);
				}
			}
			
			return true;
		}

		public bool FromNode(XmlNode node)
		{
			return FromNode(this.InnerItemType,node);
		}
		internal bool FromNode(ItemType itemType,XmlNode node)
		{
			// Attributes are applied first, then each element child is matched to a member by its
			// node name; text, comment and other non-element children are skipped, and the result
			// is always true.
			FromAttribute(itemType,node);
			for ( int i=0 ; i<node.ChildNodes.Count ; i++ )
			{
				XmlNode childNode = node.ChildNodes[i];
				if ( XmlHelper.IsElementNode(childNode) )
				{
					bool IsArrayChildNode = false;
					string fieldName = childNode.Name;
					Type fieldType = itemType.GetType(fieldName);
					object fieldValue = itemType.GetValue(fieldName);
					// When the child name matches no member type and no value, GetCollectionType
					// gets fieldName by reference and may change it; a non-null type then marks
					// the child as one element of a flattened array, and a null type skips the
					// child.
					if ( fieldType == null && fieldValue == null )
					{
						//从映射名称中取出real名字
						fieldType = itemType.GetCollectionType(ref fieldName);
						if ( fieldType == null )
						{
							continue; //没有定义，则跳过
						}
						else
						{
							IsArrayChildNode  = true;
						}
					}
					// Only a type equal to XmlItem or XmlItemCollection, or whose direct base
					// class is one of them, is created here through its parameterless constructor
					// and stored before it is filled.
					if ( fieldValue == null )
					{
						//根据字段类型初始化默认字段值
						if ( fieldType.BaseType == typeof(XmlItem) || fieldType == typeof(XmlItem) 
							||fieldType.BaseType == typeof(XmlItemCollection) 
							||fieldType == typeof(XmlItemCollection) )
						{
							fieldValue = fieldType.InvokeMember(null,BindingFlags.CreateInstance,null,null,null);
							itemType.SetValue(fieldName,fieldValue);
						}
					}

					if ( fieldValue is XmlItem )
					{
						#region 递归解析子
						XmlItem item = fieldValue as XmlItem;
						// The recursion goes through a new ItemType over the nested item, so that
						// child's attributes and elements are read into the nested object.
						ItemType newItemtype = new ItemType(item);
						FromNode(newItemtype,childNode);
						#endregion
					}
					else
					{
						if ( fieldValue is XmlItemCollection ) 
						{
							((XmlItemCollection)fieldValue).FromAttribute(childNode);
							// Collection elements are built only when the collection type carries
							// an XmlItemTypeAttribute; the type named there is instantiated once
							// per element child.
							XmlItemTypeAttribute attribute = itemType.GetXmlItemTypeAttribute(fieldType);

							#region 对子节点集合进行递归解析
							if ( fieldValue is XmlItemCollection && attribute != null )
							{
								// Clear runs before filling, so existing entries are replaced, not
								// appended to.
								fieldType.InvokeMember("Clear",BindingFlags.InvokeMethod,null,fieldValue,null);
								XmlNode currentNode;
								// In the flattened case the elements are siblings of this child,
								// so the parent node is scanned instead of the child.
								if ( IsArrayChildNode )
								{
									currentNode = node;
								}
								else
								{
									currentNode = childNode;
								}
								for ( int j=0 ; j<currentNode.ChildNodes.Count
									     ; j++ )
								{
									if ( XmlHelper.IsElementNode(currentNode.ChildNodes[j]) )
									{
										object arrayItem = attribute.XmlItemType.InvokeMember(null,BindingFlags.CreateInstance,null,null,null);
										ItemType newItemType = new ItemType(arrayItem);
										FromNode(newItemType, currentNode.ChildNodes[j]);
										fieldType.InvokeMember("Add",BindingFlags.InvokeMethod,null,fieldValue,new object[]{arrayItem});      
									}
								}
								// In the flattened case one pass has already read every sibling
								// into the collection, so the outer loop ends here instead of
								// clearing and refilling the collection once per sibling.
								if ( IsArrayChildNode && currentNode == node )
								{
									break;
								}
							}
							#endregion
						}
						else if ( fieldType.IsArray )
						{
							#region Array类型
							// Arrays are always built as string[] with one slot per child node of
							// any kind, each holding that child's InnerXml; for
							// <Tags><t>a</t><t>b</t></Tags> the value is {"a","b"}.
							Array content = Array.CreateInstance(typeof(string),childNode.ChildNodes.Count);
							for ( int k=0;k<childNode.ChildNodes.Count;k++ )
							{
								content.SetValue(childNode.ChildNodes[k].InnerXml,k);
							}
							itemType.SetValue(fieldName,content);
							#endregion
						}
						else
						{
							#region String类型
							// The text is trimmed, and the "Object:" prefix is handled the same
							// way as for attributes.
							string content = childNode.InnerText.Trim();
							if ( content.StartsWith("Object:") )
							{
								fieldValue = SerializeHelper.DecodeToObject(content);
								itemType.SetValue(fieldName,fieldValue);
							}
							else
							{
								itemType.SetValue(fieldName,content);
							}
							#endregion
						}
					}
				}
			}
			return true;
		}
		public string ToXmlString()
		{
			return GetXmlString(InnerItemType.GetMappingName(),this);
		}
		/// <summary>
		/// Output order is start tag with attributes and node-mapped values, then a subtree for
		/// each non-null XmlItem field and then property, each named by its mapping name, then
		/// every collection member, then the end tag. Nested values recurse through this same
		/// method.
		/// </summary>
		private string GetXmlString(string nodeName,object item)
		{
			StringBuilder stb = new StringBuilder();
			string itemAttributes;
			string childXml;
			string collectionXml;
			ItemType itemType = new ItemType(item);
			itemAttributes = GetItemAttributes(nodeName,item);
			stb.Append(itemAttributes);
			object oField;
			FieldInfo[] fields = itemType.GetXmlItemFields();
			PropertyInfo[] propertys = itemType.GetXmlItemProperties();
			for ( int i = 0 ; i < fields.Length
				     ; i++ )
			{
				oField = itemType.GetValue(fields[i]);
				if ( oField != null )
				{
					string mappingName = itemType.GetMappingName(fields[i].Name);
					childXml = GetXmlString(mappingName, oField);
					if ( childXml != "" )
					{
						stb.Append(childXml);
					}
				}
			}
			for ( int i = 0 ; i < propertys.Length ; i++ )
			{
				oField = itemType.GetValue(propertys[i]);
				if ( oField != null )
				{
					string mappingName = itemType.GetMappingName(propertys[i].Name);
					childXml = GetXmlString(mappingName, oField);
					if ( childXml != "" )
					{
						stb.Append(childXml);
					}
				}
			}
			
			// Collections are written last, properties before fields, in the order
			// GetCollectionObjectList found them.
			PropertyList list = GetCollectionObjectList(item);
			string[] listPropertys = list.GetAllKeys();
			for ( int i=0 ; i<list.Count ; i++ )
			{
				collectionXml = GetCollectionXmlString(itemType,listPropertys[i],list[i]);
				stb.Append(collectionXml);
			}
			stb.Append("</" + nodeName + ">");
			return stb.ToString();
		}
		/// <summary>
		/// Builds only the start tag: scalar members become name="value" attributes, and members
		/// that ItemType marks as mapped to nodes are gathered and written as child elements right
		/// after the '&gt;'. Members whose type derives directly from XmlItem, and collection
		/// values, are left out because GetXmlString and GetCollectionXmlString write them.
		/// </summary>
		private string GetItemAttributes(string nodeName,object itemObject)
		{
			ItemType itemType = new ItemType(itemObject);
			PropertyInfo[] propertys = itemType.GetPersistentProperties();
			FieldInfo[] fields = itemType.GetPersistentFields();
			object oValue;
			StringBuilder stb = new StringBuilder();
			Hashtable htMapNode = new Hashtable();
			stb.Append("<"+nodeName);
			for ( int i=0;i<propertys.Length ; i++ )
			{
				try
				{

					// Indexers are skipped because they take parameters and have no single value.
					if ( propertys[i].GetIndexParameters().Length == 0 )
					{
						PropertyInfo property = propertys[i];
						//忽略XmlItem类型属性
						if ( property.PropertyType.BaseType == typeof(XmlItem) )
						{
							continue;
						}
						else
						{
							oValue = itemType.GetValueEx(propertys[i]);
							if ( oValue != null && !IsCollectionObject(oValue) )
							{
								string mappingName = itemType.GetMappingName(propertys[i].Name);
								if ( itemType.IsMappingAsNode(propertys[i]) )
								{
									// Hashtable.Add throws ArgumentException if two members map to
									// the same node name, and a Hashtable does not keep insertion
									// order, so node-mapped children can come out in any order.
									htMapNode.Add(mappingName,oValue.ToString());
								}
								else
								{
									stb.AppendFormat(" {0}=\"{1}\"",mappingName,oValue.ToString());
								}
							}
						}
					}
				}
				catch ( Exception ex )
				{
					throw ex;
				}
			}
			for ( int i=0;i<fields.Length ; i++ )
			{
				try
				{
					FieldInfo field = fields[i];
					//忽略XmlItem类型属性
					if ( field.FieldType.BaseType == typeof(XmlItem) )
					{
						continue;
					}
					else
					{
						oValue = itemType.GetValueEx(fields[i]);
						if ( oValue != null && !IsCollectionObject(oValue) )
						{
							string mappingName = itemType.GetMappingName(fields[i].Name);
							if ( itemType.IsMappingAsNode(fields[i]) )
							{
								htMapNode.Add(mappingName,oValue.ToString());
							}
							else
							{
								stb.AppendFormat(" {0}=\"{1}\"",mappingName,oValue.ToString());
							}
						}
					}
				}
				catch ( Exception ex )
				{
					throw ex;
				}
			}
			stb.Append(">");
			if ( htMapNode.Count > 0 )
			{
				string[] keysMapNode = new string[htMapNode.Count];
				htMapNode.Keys.CopyTo(keysMapNode,0);
				for ( int i=0;i<htMapNode.Count;i++ )
				{
					// SecurityElement.Escape turns <, >, &, quotes and apostrophes into entities,
					// so a value holding XML text is written as text, not markup.
					stb.AppendFormat("<{0}>{1}</{0}>",keysMapNode[i],System.Security.SecurityElement.Escape(htMapNode[keysMapNode[i]].ToString()) );
				}
			}

			return stb.ToString();
		}
		/// <summary>
		/// Used for collection elements: it differs from GetItemAttributes in that properties are
		/// not filtered by type, and fields whose type derives directly from XmlItem are written
		/// inline. Each such field becomes its own start tag with attributes and node-mapped
		/// values, then its end tag, named by the field name rather than a mapping name. These
		/// inline items get no nested items or collections of their own. They are placed after the
		/// '&gt;' and before the node-mapped values.
		/// </summary>
		private string GetItemAttributesEx(string nodeName,object itemObject)
		{
			ItemType itemType = new ItemType(itemObject);
			PropertyInfo[] propertys = itemType.GetPersistentProperties();
			FieldInfo[] fields = itemType.GetPersistentFields();
			object oValue;
			StringBuilder stb = new StringBuilder();
			Hashtable htMapNode = new Hashtable();
			StringBuilder stbItems = new StringBuilder();
			stb.Append("<"+nodeName);
			for ( int i=0;i<propertys.Length ; i++ )
			{
				try
				{
					if ( propertys[i].GetIndexParameters().Length == 0 )
					{
						oValue = itemType.GetValueEx(propertys[i]);
						if ( oValue != null && !IsCollectionObject(oValue) )
						{
							string mappingName = itemType.GetMappingName(propertys[i].Name);
							if ( itemType.IsMappingAsNode(propertys[i]) )
							{
								htMapNode.Add(mappingName,oValue.ToString());
							}
							else
							{
								stb.AppendFormat(" {0}=\"{1}\"",mappingName,oValue.ToString());
							}
						}
					}
				}
				catch ( Exception ex )
				{
					throw ex;
				}
			}
			for ( int i=0;i<fields.Length ; i++ )
			{
				try
				{
					FieldInfo field = fields[i];
					//处理XmlItem类型属性
					if ( field.FieldType.BaseType == typeof(XmlItem) )
					{
						string itemAtts = GetItemAttributes(field.Name,itemType.GetValueEx(fields[i]));
						stbItems.Append(itemAtts);
						stbItems.Append("</"+field.Name+">");
					}
					else
					{
						oValue = itemType.GetValueEx(fields[i]);
						if ( oValue != null && !IsCollectionObject(oValue) )
						{
							string mappingName = itemType.GetMappingName(fields[i].Name);
							if ( itemType.IsMappingAsNode(fields[i]) )
							{
								htMapNode.Add(mappingName,oValue.ToString());
							}
							else
							{
								stb.AppendFormat(" {0}=\"{1}\"",mappingName,oValue.ToString());
							}
						}
					}
				}
				catch ( Exception ex )
				{
					throw ex;
				}
			}
			stb.Append(">");
			stb.Append(stbItems.ToString());
			if ( htMapNode.Count > 0 )
			{
				string[] keysMapNode = new string[htMapNode.Count];
				htMapNode.Keys.CopyTo(keysMapNode,0);
				for ( int i=0;i<htMapNode.Count;i++ )
				{
					stb.AppendFormat("<{0}>{1}</{0}>",keysMapNode[i],System.Security.SecurityElement.Escape(htMapNode[keysMapNode[i]].ToString()) );
				}
			}

			return stb.ToString();
		}
		/// <summary>
		/// 获取对象的表示为集合的属性列表
		/// </summary>
		/// <param name="itemObject">数据模型对象</param>
		private PropertyList GetCollectionObjectList(object itemObject)
		{
			// Gathers every non-null XmlItemCollection member, properties first and then fields,
			// keyed by mapping name; indexers are skipped.
			ItemType itemType = new ItemType(itemObject);
			PropertyInfo[] propertys = itemType.GetPersistentProperties();
			FieldInfo[] fields = itemType.GetPersistentFields();
			PropertyList retList = new PropertyList();
			object oValue;
			for ( int i=0;i<propertys.Length ; i++ )
			{
				if ( propertys[i].GetIndexParameters().Length == 0 )
				{
					oValue = itemType.GetValue(propertys[i]);
					if ( oValue != null && IsCollectionObject(oValue) )
					{
						string mappingName = itemType.GetMappingName(propertys[i].Name);
						retList.Add(mappingName,oValue);
					}
				}
			}
			for ( int i=0;i<fields.Length ; i++ )
			{
				oValue = itemType.GetValue(fields[i]);
				if ( oValue != null && IsCollectionObject(oValue) )
				{
					string mappingName = itemType.GetMappingName(fields[i].Name);
					retList.Add(mappingName,oValue);
				}
			}
			return retList;
		}
		/// <summary>
		/// Count and GetItem(int) are invoked on the collection by name, so its type must provide
		/// both. A collection that is not direct gets a wrapper element named propertyName that
		/// carries its own attributes, while a direct one writes its elements straight into the
		/// parent. Each element is written with GetItemAttributesEx, followed by its own
		/// collections recursively, then its end tag.
		/// </summary>
		private string GetCollectionXmlString(ItemType itemType,string propertyName,object collectionObject)
		{
			// A non-null value that is not an XmlItemCollection produces no output.
			if ( collectionObject != null && !IsCollectionObject(collectionObject) )
			{
				return "";
			}
			Type collectionType;
			StringBuilder stb = new StringBuilder();
			collectionType = collectionObject.GetType();
			int Count = (int)collectionType.InvokeMember("Count",BindingFlags.GetProperty,null,collectionObject,null );
			string ret;
			bool IsDirectCollection = itemType.IsDirectCollection(collectionType);
			if ( !IsDirectCollection )
			{
				ret = GetItemAttributes(propertyName,collectionObject);
				stb.Append(ret); 
			}
			
			for ( int i=0;i<Count;i++ )
			{
				object newItem = collectionType.InvokeMember("GetItem",BindingFlags.InvokeMethod,null,collectionObject,new object[]{i});
				// The tag name comes from each element's runtime type, so elements of different
				// subclasses in one collection get different tag names.
				string nodeName = ItemType.GetMappingName(newItem.GetType());
				ret = GetItemAttributesEx(nodeName,newItem);
				stb.Append(ret); 
				PropertyList list = GetCollectionObjectList(newItem);
				string[] listPropertys = list.GetAllKeys();
				for ( int j=0;j<list.Count;j++ )
				{
					// Whether a nested collection gets a wrapper element is decided with an
					// ItemType built over that nested collection value.
					ItemType newItemType = new ItemType(list[j]);
					string collectionXml = GetCollectionXmlString(newItemType,listPropertys[j],list[j]);
					stb.Append(collectionXml); 
				}
				stb.Append("</" + nodeName + ">");
			}
			if ( !IsDirectCollection )
			{
				stb.Append("</" + propertyName + ">");
			}
			return stb.ToString();
		}
		/// <summary>
		/// Only XmlItemCollection instances count as collections; arrays and other enumerable
		/// values do not.
		/// </summary>
		private bool IsCollectionObject(object collectionObject)
		{
			if ( collectionObject is XmlItemCollection )
			{
				return true;
			}
			return false;
		}
		#endregion
		#region ICloneable 成员

		/// <summary>
		/// Clone 克隆对象生成副本
		/// </summary>
		/// <returns>返回克隆的对象副本</returns>
		public object Clone()
		{
			// MemberwiseClone is shallow, so nested items and collections stay shared with the
			// original; only InnerItemType is rebuilt so the copy's reflection calls act on the
			// copy.
			XmlItem item = (XmlItem)this.MemberwiseClone();
			item.InnerItemType = new ItemType(item);
			return item;
		}

		#endregion
		#region IDisposable 成员
		/// <summary>
		/// Does nothing here; subclasses may override it.
		/// </summary>
		public virtual void Dispose()
		{}
		#endregion

		#region IXmlObject 成员
		/// <summary>
		/// XmlFile 对应的XML文件
		/// </summary>
		[NonPersistent]
		public string XmlFile
		{
			get
			{
				return this.mXmlFile;
			}
			set
			{
				this.mXmlFile = value;
			}
		}
		/// <summary>
		/// 从XML文件中载入
		/// </summary>
		/// <param name="xmlFile">XML配置文件</param>
		/// <returns>是否载入成功</returns>
		public bool Load(string xmlFile)
		{
			return Load(xmlFile,System.Text.Encoding.UTF8);
		}
		/// <summary>
		/// 从XML文件中载入
		/// </summary>
		/// <param name="xmlFile">XML配置文件</param>
		/// <param name="encoding">编码格式</param>
		/// <returns>是否载入成功</returns>
		public bool Load(string xmlFile,System.Text.Encoding encoding)
		{
			// A missing file returns false without throwing and leaves XmlFile unchanged;
			// otherwise XmlFile is set before parsing, even if parsing then fails.
			if ( !System.IO.File.Exists(xmlFile) )
			{
				return false;
			}
			this.XmlFile = xmlFile;
			// The file is read whole as text in the given encoding, though StreamReader by default
			// lets a byte order mark in the file choose the encoding.
			System.IO.StreamReader sr = new System.IO.StreamReader(xmlFile,encoding);
			string sXml = sr.ReadToEnd();
			sr.Close();
			return FromXmlString(sXml);
		}

		#endregion
	}
}
