/*
 * Message envelope serialized through XmlItem, with From, To, Type and Message marked to be
 * written as child elements and read back by the base class parser. The ToString overloads set
 * Type and Message and then return the whole envelope as XML, so each call overwrites the previous
 * payload. Payload items are stored as their own XML text and escaped when the envelope is
 * written, so they appear as text inside the Message element.
 */
using System;

namespace BraraTia.XmlObjects
{
	/// <summary>
	/// XmlMessagePack 消息包
	/// </summary>
	[MappingTo("MessagePack")]
	public class XmlMessagePack : XmlItem
	{
		/// <summary>
		/// The last text given to ParseMessage, reused by the parameterless overload.
		/// </summary>
		private string XmlContent = "";
		private string mLastExceptionMessage = "";
		public XmlMessagePack()
		{
		}
		public XmlMessagePack(string XmlContent)
		{
			ParseMessage(XmlContent);
		}
		#region Fields
		[MappingAsNode]
		public string From = "";
		[MappingAsNode]
		public string To = "";
		[MappingAsNode]
		public string Type = PackType.Unknow;
		[MappingAsNode]
		public string Message = "";
		#endregion
		#region LastExceptionMessage
		public string LastExceptionMessage
		{
			get
			{
				return this.mLastExceptionMessage;
			}
		}
		#endregion
		#region ParseMessage
		public bool ParseMessage(string XmlContent)
		{
			// Empty text returns false and leaves the stored content unchanged.
			if ( XmlContent=="" )
			{
				return false;
			}
			this.XmlContent = XmlContent;
			return this.FromXmlString(XmlContent);
		}
		#endregion
		#region ParseMessage
		public bool ParseMessage()
		{
			return ParseMessage(this.XmlContent);
		}
		#endregion
		#region ToString

		public override string ToString()
		{
			return this.ToXmlString();
		}



		#endregion
		#region ToString
		/// <summary>
		/// Items are joined with Environment.NewLine; for two items Message is the first item's
		/// XML, a line break, then the second's.
		/// </summary>
		public string ToString(XmlItem[] Items, string CommandType)
		{
			this.Type = CommandType;
			this.Message = "";
			for ( int i = 0 ; i < Items.Length
				    ; i++ )
			{
				if ( i > 0 )
				{
					this.Message += System.Environment.NewLine;
				}
				this.Message += Items[ i ].ToXmlString();
			}
			return this.ToString();
		}
		#endregion
		#region ToString
		public string ToString(XmlItem Item, string CommandType)
		{
			this.Type = CommandType;
			this.Message = Item.ToXmlString();
			return this.ToString();
		}
		#endregion
		#region ToString
		public string ToString(XmlItem Item)
		{
			// Type is reset to "Unknow", so a Type set by an earlier call is not kept.
			this.Type = PackType.Unknow;
			this.Message = Item.ToXmlString();
			return this.ToString();
		}
		#endregion
		#region ToString
		public string ToString(string CommandType)
		{
			this.Type = CommandType;
			// Message is cleared, so the envelope carries only the command type.
			this.Message = "";
			return this.ToString();
		}
		#endregion

		/// <summary>
		/// 类型消息包的类型为字符串
		/// </summary>
		public struct PackType
		{
			/// <summary>
			/// 未知类型
			/// </summary>
			public const string Unknow = "Unknow";
		}
	}
}
