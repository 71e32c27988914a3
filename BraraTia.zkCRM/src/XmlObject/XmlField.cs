/*
 * Holds one named field's value, with caption, type, read-only flag, fallback default and a length
 * check on string values.
 */
using System;
using BraraTia.XmlObjects;
using BraraTia.Utils;

namespace BraraTia.zkCRM.XmlObject
{
	[Key("Name")]
	[MappingTo("Field")]
	public class XmlField : XmlItem
	{
		private object m_Value;
		public string Name = "";
		public string Caption = "";
		public string Type = "";
		public object DefaultValue;
		public bool ReadOnly;
		public int MaxLength;

		public XmlField() { }

		public XmlField(string name, object value)
		{
			Name = name;
			Value = value;
		}
		public object Value
		{
			get 
			{
				// The first read of a null value stores DefaultValue, so later changes to
				// DefaultValue no longer show.
				if (m_Value == null && DefaultValue != null)
				{
					m_Value = DefaultValue;
				}
				return m_Value; 
			}
			set
			{
				// The constructor assigns through this setter, so set ReadOnly afterwards.
				if (ReadOnly)
					throw new Exception("字段的属性为只读");
				m_Value = value;
			}
		}
		public bool IsValidValueLength
		{
			get
			{
				if (Value is string)
				{
					int len = LocalStringHelper.GBStrLen(Value.ToString());
					// With MaxLength left at 0, a string passes only when GBStrLen gives 0; null
					// and non-string values always pass.
					return len <= MaxLength;
				}
				return true;
			}
		}
	}
}
