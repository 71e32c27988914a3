/*
 * Static helpers that find nodes in XML documents or strings, pretty-print XML, build a detached
 * node from a string and replace a named node in a file. Every string or file is first parsed into
 * a new XmlDocument with XmlResolver set to null. The name search in GetNode(XmlDocument, string)
 * is the core that the string overload and ReplaceNode rely on. GetInnerValue is the exception: it
 * scans raw text without parsing. The private constructor means the class is used only through its
 * static members.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

namespace BraraTia.XmlObjects
{
	/// <summary>
	/// XmlHelper 辅助类XmlHelper
	/// </summary>
	public class XmlHelper
	{

		/// <summary>
		/// 默认构造函数
		/// </summary>
		private XmlHelper()
		{}

		#region 操作 XmlDocument 对象的部分

		#region GetNode(XmlDocument xmlDoc, string nodeName)
		/// <summary>
		/// GetNode 根据NodeName取得Node信息
		/// </summary>
		/// <param name="xmlDoc">XmlDocument对象</param>
		/// <param name="nodeName">节点名称</param>
		/// <returns>XmlNode 对象</returns>
		public static XmlNode GetNode(XmlDocument xmlDoc, string nodeName)
		{
			// An explicit stack takes the place of recursion, so deep documents do not grow the
			// call stack, and the first node in document order whose Name matches is returned.
			Stack<XmlNode> nodeStack = new Stack<XmlNode>( );
			// 检查根节点的所有子节点
			for (int i= xmlDoc.ChildNodes.Count-1 ; i>=0 ; i--)
			{
				nodeStack.Push( xmlDoc.ChildNodes[ i ] );
			}

			// 按照深度优先
			while ( nodeStack.Count > 0)
			{
				XmlNode targetNode = nodeStack.Pop( );
				// The comparison is exact and case-sensitive on the qualified name including any
				// prefix; non-element nodes have names such as #text or #comment and can match
				// those strings too.
				if ( targetNode.Name == nodeName )
				{
					nodeStack.Clear();
					nodeStack=null;
					return targetNode;
				}

				// 将子结点压入堆栈
				for (int i= targetNode.ChildNodes.Count-1 ; i>=0 ; i--)
				{
					nodeStack.Push( targetNode.ChildNodes[i] );
				}
			}

			// Reached when no node in the whole tree has the name, which includes a document with
			// no children.
			return null;		//找不到符合条件的节点
		}

		#endregion

		/// <summary>
		/// 从XML字符串中获取
		/// </summary>
		public static XmlNode GetNode(string sXml,string nodeName)
		{
			XmlDocument doc = new XmlDocument();
			// With a null resolver LoadXml does not fetch external DTDs or entities.
			doc.XmlResolver = null;
			doc.LoadXml(sXml);
			return GetNode(doc,nodeName);
		}
		/// <summary>
		/// 获取子节点
		/// </summary>
		public static XmlNode GetChildNode(XmlNode node,string childNodeName)
		{
			// Only direct children are checked, not deeper descendants; the first match in
			// document order wins, and a null parent yields null instead of throwing.
			if ( node != null )
			{
				foreach ( XmlNode childNode in node.ChildNodes)
				{
					if ( childNode.Name.Equals(childNodeName) )
					{
						return childNode;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// 是否为元素节点
		/// </summary>
		public static bool IsElementNode(XmlNode node)
		{
			// A null node throws NullReferenceException; callers pass nodes taken from a
			// ChildNodes list.
			return (node.NodeType == XmlNodeType.Element);
		}

		/// <summary>
		/// 获取节点中的InnerValue,不处理命名空间的问题
		/// </summary>
		/// <param name="sXml">XML字符串</param>
		/// <param name="nodeName">节点名称</param>
		public static string GetInnerValue(string sXml,string nodeName)
		{
			// Plain text search: only a start tag written exactly as <name>, with no attributes or
			// spaces, is found, and a missing tag gives an empty string.
			int Index = sXml.IndexOf("<"+nodeName+">");
			if ( Index == -1 )
			{
				return "";
			}
			// The start tag is nodeName.Length + 2 characters long; for nodeName "To" in
			// "<To>x</To>", Index is 0 and the rest starts at 4, giving "x</To>".
			string substr = sXml.Substring(Index + nodeName.Length + 2 );
			// The first end tag after the start tag closes the value; in "x</To>" Index2 is 1.
			int Index2 = substr.IndexOf("</"+nodeName+">");
			if ( Index2 == -1 )
			{
				return "";
			}
			// An element written as <name></name> also yields an empty string.
			if ( Index2 == 0 )
			{
				return "";
			}
			// The result is the raw text between the tags, with markup and entities left as they
			// are; for the example above it is "x".
			substr = substr.Substring( 0 , Index2 );
			return substr;
		}

		#endregion

		#region 辅助函数


		/// <summary>
		/// 使XmlDocument缩近显示
		/// </summary>
		/// <param name="sXml">XmlDocument</param>
		/// <returns>返回经过格式化的Xml字符串</returns>
		public static string FormalXml(string sXml)
		{
			XmlDocument doc = null;
			StringWriter sw = null;
			XmlTextWriter xtw= null;
			doc = new XmlDocument();
			doc.XmlResolver = null;
			try
			{
				// LoadXml throws on malformed input; the finally block still closes the writers.
				doc.LoadXml(sXml);
				sw = new StringWriter();
				xtw = new XmlTextWriter(sw);
				// Indented formatting puts each element on its own indented line; WriteTo writes
				// the whole document, including any XML declaration node.
				xtw.Formatting = Formatting.Indented;
				doc.WriteTo(xtw);
				// Flush is needed before reading sw, or output still buffered in the XmlTextWriter
				// would be missing from the string.
				xtw.Flush();
				return sw.ToString();
			}
			finally
			{
				if ( xtw != null )
				{
					xtw.Close();
				}
				if ( sw != null )
				{
					sw.Close();
				}
				doc = null;
			}
		}

		/// <summary>
		/// 根据XML字符串得到Node对象	
		/// </summary>
		/// <param name="sXml">xml字符串</param>
		/// <returns>XmlNode对象</returns>
		public  static XmlNode BuildNode(string sXml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(sXml);
			// The root element is returned but still belongs to the temporary document, so it must
			// be imported before being inserted elsewhere, as ReplaceNode does.
			return doc.DocumentElement;
		}

		#endregion

		#region 转换
		/// <summary>
		/// 从XmlItemCollection获取 XmlNode
		/// </summary>
		/// <param name="xmlItemCollection">XmlItemCollection</param>
		public static XmlNode ToXmlNode(XmlItemCollection xmlItemCollection)
		{
			// The collection is serialized to text and parsed again, so the node is a new tree
			// with no link back to the object.
			return BuildNode(xmlItemCollection.ToXmlString());
		}
		/// <summary>
		/// 从XmlItem获取XmlNode
		/// </summary>
		/// <param name="xmlItem">XmlItem</param>
		public static XmlNode ToXmlNode(XmlItem xmlItem)
		{
			return BuildNode(xmlItem.ToXmlString());
		}
		#endregion


		#region 替换节点

		/// <summary>
		/// 修改某个节点
		/// </summary>
		/// <param name="xmlFile">Xml文件	</param>
		/// <param name="oldNodeName">旧的节点名</param>
		/// <param name="xmlString">appSetting节点表示的新的XML节点　<appSetting>....</appSetting></param>
		public static XmlDocument ReplaceNode(string xmlFile,string oldNodeName,string xmlString)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			// The file is only read; the modified document is returned and the caller must save
			// it.
			doc.Load(xmlFile);
			// The first node with that name anywhere in the file is the one replaced; null is
			// returned when there is none.
			XmlNode oldNode = GetNode(doc,oldNodeName);
			if ( oldNode == null )
			{
				return null;
			}
			XmlNode newNode = BuildNode(xmlString);
			if ( newNode == null )
			{
				return null;
			}
			// ImportNode with deep set to true copies the new node and its subtree into doc,
			// because ReplaceChild needs a node owned by the same document.
			newNode = doc.ImportNode(newNode,true);
			// When the match is the root element its parent is the document itself, so the whole
			// root is swapped.
			oldNode.ParentNode.ReplaceChild(newNode,oldNode);
			return doc;
		}

		#endregion


	}
}
