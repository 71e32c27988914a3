/*
 * Holds XmlField name/value pairs for SqlRecord. It finds a field by name regardless of case and
 * renders all fields as the column and value lists of an INSERT or the assignments of an UPDATE,
 * with each value formatted by SqlHelper.GetSqlValue.
 */
using System;
using System.Collections;
using BraraTia.XmlObjects;

namespace BraraTia.zkCRM.XmlObject
{
	[XmlItemType(typeof(XmlField))]
	public class XmlFieldCollection : XmlItemCollection
	{
		// 按字段名查找（与 Access 一样不区分大小写），没有则返回 null
		public XmlField this[string name]
		{
			get
			{
				// This is a linear search where the first match wins, so of two fields whose names
				// differ only in case, the later one is never found.
				foreach (XmlField field in InnerList)
				{
					if (string.Compare(field.Name, name, true) == 0)
						return field;
				}
				return null;
			}
		}

		public bool Contains(string name)
		{
			return this[name] != null;
		}

		// 插入语句格式：(a,b) Values (x,y)
		public string InsertFormat
		{
			get
			{
				ArrayList names = new ArrayList();
				ArrayList values = new ArrayList();
				foreach (XmlField field in InnerList)
				{
					names.Add(field.Name);
					values.Add(SqlHelper.GetSqlValue(field.Value));
				}
				return "(" + string.Join(",", (string[])names.ToArray(typeof(string))) + ") Values (" + string.Join(",", (string[])values.ToArray(typeof(string))) + ")";
			}
		}

		// 更新语句格式：a=x,b=y
		public string UpdateFormat
		{
			get
			{
				ArrayList sets = new ArrayList();
				foreach (XmlField field in InnerList)
				{
					// Names are inserted as they are, without quoting. An empty collection gives
					// "" here and "() Values ()" for the insert format.
					sets.Add(field.Name + "=" + SqlHelper.GetSqlValue(field.Value));
				}
				return string.Join(",", (string[])sets.ToArray(typeof(string)));
			}
		}
	}
}
