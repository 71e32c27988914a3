/*
 * Turns values into XML text. Strings pass through, bools and other IConvertible values become
 * invariant-culture strings, and anything else is binary-serialized to an "Object:"-prefixed
 * Base64 string that DecodeToObject reverses.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BraraTia.XmlObjects
{
	/// <summary>
	/// SerializeHelper 复杂对象与"Object:"字符串的转换
	/// </summary>
	public class SerializeHelper
	{
		private SerializeHelper()
		{}
		/// <summary>
		/// 简单值转为字符串，其它对象二进制序列化为 "Object:"+Base64
		/// </summary>
		public static object GetSerializeValue(object value)
		{
			if ( value == null || value is string )
			{
				return value;
			}
			// Tested before IConvertible so the BoolValueLowerCase switch can write "true" instead
			// of "True".
			if ( value is bool )
			{
				return XmlMappingBehavior.BoolValueLowerCase ? value.ToString().ToLower() : value.ToString();
			}
			if ( value is double || value is float )
			{
				// "R" keeps enough digits for the text to parse back to the same value.
				return ((IFormattable)value).ToString("R",CultureInfo.InvariantCulture);
			}
			if ( value is IConvertible )
			{
				return Convert.ToString(value,CultureInfo.InvariantCulture);
			}
			MemoryStream ms = new MemoryStream();
			new BinaryFormatter().Serialize(ms,value);
			return "Object:" + Convert.ToBase64String(ms.ToArray());
		}
		/// <summary>
		/// 从 "Object:"+Base64 还原对象
		/// </summary>
		public static object DecodeToObject(string encoded)
		{
			// Substring(7) drops the seven-character "Object:" prefix, so callers check for the
			// prefix first, as FromAttribute does.
			MemoryStream ms = new MemoryStream(Convert.FromBase64String(encoded.Substring(7)));
			return new BinaryFormatter().Deserialize(ms);
		}
	}
}
