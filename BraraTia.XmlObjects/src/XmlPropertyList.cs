/*
 * Name-value list that reads its entries from an XML element's attributes or children, and writes
 * them back as a single element whose attributes are the entries.
 */
using System;
using System.Xml;


namespace BraraTia.XmlObjects
{
	/// <summary>
	/// XmlPropertyList 表示名称值对集合
	/// </summary>
	public class XmlPropertyList : PropertyList
	{
		public bool FromAttribute(XmlNode node)
		{
			if ( node == null || node.Attributes == null ) 
			{
				return false;
			}
			for ( int i=0;i<node.Attributes.Count;i++ )
			{
				XmlAttribute att = node.Attributes[i];
				// Values with the "Object:" prefix are passed to SerializeHelper.DecodeToObject
				// and the decoded object is stored in place of the text.
				if ( att.Value.StartsWith("Object:") )
				{
					object o = SerializeHelper.DecodeToObject(att.Value);
					this[att.Name] = o;
				}
				else
				{
					this[att.Name] = att.Value;
				}
			}
			return true;
		}
		public bool FromNode(XmlNode node)
		{
			// A null node or one with no children returns false.
			if ( node == null || node.ChildNodes.Count == 0 ) 
			{
				return false;
			}

			for ( int i=0;i<node.ChildNodes.Count;i++ )
			{
				// Every child node, including text nodes, is stored under its node name with its
				// InnerXml as the value.
				this[node.ChildNodes[i].Name] = node.ChildNodes[i].InnerXml;
			}

			return true;
		}
		
		/// <summary>
		/// 转换成XmlString文档
		/// </summary>
		public string ToXmlString()
		{
			System.Text.StringBuilder stb = new System.Text.StringBuilder();
			string ret = GetItemAttributes(this.NodeName);
			stb.Append(ret); 
			// The end tag goes on its own line after the start tag, so entries read back by
			// FromAttribute come only from attributes.
			stb.AppendLine();
			stb.Append("</" + this.NodeName + ">");
			return stb.ToString();
		}
		private string GetItemAttributes(string nodeName)
		{
			System.Text.StringBuilder stb = new System.Text.StringBuilder();
			stb.Append("<"+nodeName);
			string[] keys = this.GetAllKeys();
			for ( int i=0;i<keys.Length ;i++)
			{
				object value = this[keys[i]];
				value = SerializeHelper.GetSerializeValue(value);
				// Entries whose serialized value is null are left out; the rest are escaped so
				// quotes or angle brackets inside a value do not break the attribute.
				if ( value != null )
				{
					stb.AppendFormat(" {0}=\"{1}\"",keys[i],System.Security.SecurityElement.Escape(value.ToString()));
				}
			}
			stb.Append(">");
			return stb.ToString();
		}
	}
}
