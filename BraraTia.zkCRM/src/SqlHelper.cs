/*
 * Builds Access SQL text from table names, filters and values, and runs one query to gather ids.
 * Values become literals through GetSqlValue and SqlStr. Both honour a "Sql:" prefix that passes
 * the rest through as a raw expression. GetDateFilter turns a DateMode into an inclusive
 * date-range condition on one field.
 */
namespace BraraTia.zkCRM
{
	using System;
	using System.Data.OleDb;
	using System.Data.SqlClient;
	using BraraTia.zkCRM.XmlObject;
	using BraraTia.Utils;

	public class SqlHelper
	{
		private SqlHelper()
		{}

		public static string GetDeleteSqlString(string TableName, string Filter)
		{
			string sql;
			// An empty filter gives a statement that affects every row of the table.
			if (Filter == "")
				sql = "Delete " + TableName;
			else
				sql = string.Format("Delete From {0} Where {1}", TableName, Filter);
			return sql;
		}

		public static string GetInsertSqlString(string TableName, XmlFieldCollection Fields)
		{
			string sql = "Insert Into {0} {1}";
			sql = string.Format(sql, TableName, Fields.InsertFormat);
			return sql;
		}

		public static string GetUpdateSqlString(string TableName, XmlFieldCollection Fields, string Filter)
		{
			string sql = "Update {0} Set {1}";
			sql = string.Format(sql, TableName, Fields.UpdateFormat);
			if (Filter != "")
				sql += " Where " + Filter;
			return sql;
		}

		/// <summary>
		/// A string Value becomes a quoted literal unless it starts with "Sql:" and has more. For
		/// example "Sql:Now()" sets the field to Now(). The text "null" stays a quoted string here.
		/// Other types go through GetSqlValue.
		/// </summary>
		public static string GetUpdateSqlString(string TableName, string Field, object Value, string Filter)
		{
			string sql;
			string val = Value.ToString();
			if (Value is string)
			{
				if (val.StartsWith("Sql:") && val.Length > 4)
					val = val.Substring(4);
				else
					val = SqlStr(val);
			}
			else
				val = GetSqlValue(Value);

			sql = "Update {0} Set {1} = {2}";
			sql = string.Format(sql, TableName, Field, val);
			if (Filter != "")
				sql += " Where " + Filter;
			return sql;
		}

		/// <summary>
		/// Doubles embedded single quotes and wraps the text in quotes. For example O'Neil becomes
		/// 'O''Neil', and "" becomes ''.
		/// </summary>
		public static string SqlStr(string str)
		{
			if (str == "")
				return "''";
			else
			{
				str = str.Replace("'", "''");
				return "'" + str + "'";
			}
		}

		/// <summary>
		/// C# null maps to an empty string literal, but DBNull maps to SQL null. Bools map to 0 and
		/// 1. DateTime is quoted in its current-culture ToString form. Other values use ToString
		/// without quotes.
		/// </summary>
		public static string GetSqlValue(object Value)
		{
			if (Value == null)
				return "''";
			else if (Value is DBNull)
				return "null";
			else if (Value is string)
			{
				string s = Value.ToString();

				// The comparison ignores case, so "NULL" or "Null" also yield SQL null rather than
				// a quoted word.
				if (s.ToLower() == "null")
					return "null";
				else if (s.StartsWith("Sql:") && s.Length > 4)
					return s.Substring(4);
				else
					return SqlStr(s);
			}
			else if (Value is bool)
			{
				if ((bool)Value == false)
					return "0";
				else
					return "1";
			}
			else if (Value is DateTime)
			{
				return SqlStr(Value.ToString());
			}
			else
				return Value.ToString();
		}

		public static string GetSelectString(string tableName, string fieldName, string filter)
		{
			return GetSelectString(tableName, fieldName, filter, "");
		}

		public static string GetSelectString(string tableName, string fieldName, string filter, string orderBy)
		{
			string sql = "Select {0} From {1}";
			sql = string.Format(sql, fieldName, tableName);
			if (filter != "")
				sql += " Where " + filter;
			if (orderBy != "")
				sql += " Order By " + orderBy;
			return sql;
		}

		/// <summary>
		/// Each range is inclusive at both ends and compares int(field), which drops the time part,
		/// against #yyyy-MM-dd# date literals. An unmatched mode returns "".
		/// </summary>
		public static string GetDateFilter(string fieldName, DateMode mode)
		{
			DateTime now = DateTime.Now;
			// Weeks run Monday to Sunday: Sunday is the seventh day.
			int day = now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)now.DayOfWeek;
			string filter = "";

			if (mode == DateMode.Today)
			{
				filter = string.Format(
					"int({0})=#{1}#", 
					fieldName, 
					now.ToString("yyyy-MM-dd"));
			}
			else if (mode == DateMode.Yesterday)
			{
				filter = string.Format(
					"int({0})=#{1}#", 
					fieldName, 
					now.AddDays(-1).ToString("yyyy-MM-dd"));
			}
			else if(mode == DateMode.ThisWeek)
			{
				// Uses day from above. On a Wednesday (day 3) this spans now-2 (Monday) to now+4
				// (Sunday).
				filter = string.Format(
					"int({0})>=#{1}#", 
					fieldName, 
					now.AddDays(-(day - 1)).ToString("yyyy-MM-dd"));

				filter += " And ";

				filter += string.Format(
					"int({0})<=#{1}#", 
					fieldName, 
					now.AddDays(7 - day).ToString("yyyy-MM-dd"));
			}
			else if(mode == DateMode.PrevWeek)
			{
				// day+6 steps back to the previous Monday, and day steps back to the previous
				// Sunday. On a Wednesday these are now-9 and now-3.
				filter = string.Format(
					"int({0})>=#{1}#", 
					fieldName, 
					now.AddDays(-(day + 6)).ToString("yyyy-MM-dd"));

				filter += " And ";

				filter += string.Format(
					"int({0})<=#{1}#", 
					fieldName, 
					now.AddDays(-day).ToString("yyyy-MM-dd"));
			}
			else if(mode == DateMode.NextWeek)
			{
				// -day+8 is next Monday and -day+14 is next Sunday. On a Wednesday these are now+5
				// and now+11.
				filter = string.Format(
					"int({0})>=#{1}#", 
					fieldName, 
					now.AddDays(-day + 8).ToString("yyyy-MM-dd"));

				filter += " And ";

				filter += string.Format(
					"int({0})<=#{1}#", 
					fieldName, 
					now.AddDays(-day + 14).ToString("yyyy-MM-dd"));
			}
			else if(mode == DateMode.ThisMonth)
			{
				DateTime date = new DateTime(now.Year, now.Month, 1);

				filter = string.Format(
					"int({0})>=#{1}#", 
					fieldName, 
					date.ToString("yyyy-MM-dd"));

				filter += " And ";

				filter += string.Format(
					"int({0})<=#{1}#", 
					fieldName, 
					date.AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd"));
			}
			else if(mode == DateMode.PrevMonth)
			{
				filter = string.Format(
					"int({0})>=#{1}#", 
					fieldName, 
					new DateTime(now.AddMonths(-1).Year, now.AddMonths(-1).Month, 1).ToString("yyyy-MM-dd"));

				filter += " And ";

				// now.AddDays(-now.Day) is the last day of last month, so its Day is that month's
				// length. This gives 30 when now is in May.
				filter += string.Format(
					"int({0})<=#{1}#", 
					fieldName, 
					new DateTime(now.AddMonths(-1).Year, now.AddMonths(-1).Month, now.AddDays(-now.Day).Day).ToString("yyyy-MM-dd"));
			}
			else if(mode == DateMode.NextMonth)
			{
				DateTime date = new DateTime(now.AddMonths(1).Year, now.AddMonths(1).Month, 1);

				filter = string.Format(
					"int({0})>=#{1}#", 
					fieldName, 
					date.ToString("yyyy-MM-dd"));

				filter += " And ";

				filter += string.Format(
					"int({0})<=#{1}#", 
					fieldName, 
					date.AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd"));
			}
			else if(mode == DateMode.ThisQuarter)
			{
				int index;

				// Rounds the month up to its quarter number. May gives 5/3=1 with a remainder, so
				// 2. June gives 6/3=2 with no remainder, so it stays 2.
				index = now.Month / 3;

				if (now.Month % 3 != 0)
					index++;

				DateTime beginDate;
				DateTime endDate;

				if (index == 1)
				{
					beginDate = new DateTime(now.Year, 1, 1);
					endDate   = new DateTime(now.Year, 3, 31);
				}
				else if (index == 2)
				{
					beginDate = new DateTime(now.Year, 4, 1);
					endDate   = new DateTime(now.Year, 6, 30);
				}
				else if (index == 3)
				{
					beginDate = new DateTime(now.Year, 7, 1);
					endDate   = new DateTime(now.Year, 9, 30);
				}
				else
				{
					beginDate = new DateTime(now.Year, 10, 1);
					endDate   = new DateTime(now.Year, 12, 31);
				}

				filter = string.Format(
					"int({0})>=#{1}#", 
					fieldName, 
					beginDate.ToString("yyyy-MM-dd"));

				filter += " And ";

				filter += string.Format(
					"int({0})<=#{1}#", 
					fieldName, 
					endDate.ToString("yyyy-MM-dd"));
			}
			else if(mode == DateMode.ThisYear)
			{
				filter = string.Format(
					"int({0})>=#{1}#", 
					fieldName, 
					new DateTime(now.Year, 1, 1).ToString("yyyy-MM-dd"));

				filter += " And ";

				// This-year ends at today rather than at 31 December.
				filter += string.Format(
					"int({0})<=#{1}#", 
					fieldName, 
					now.ToString("yyyy-MM-dd"));
			}
			else if(mode == DateMode.NextYear)
			{
				filter = string.Format(
					"int({0})>=#{1}#", 
					fieldName, 
					new DateTime(now.AddYears(1).Year, 1, 1).ToString("yyyy-MM-dd"));

				filter += " And ";

				filter += string.Format(
					"int({0})<=#{1}#", 
					fieldName, 
					new DateTime(now.AddYears(1).Year, 12, 31).ToString("yyyy-MM-dd"));
			}
			else if(mode == DateMode.PrevYear)
			{
				filter = string.Format(
					"int({0})>=#{1}#", 
					fieldName, 
					new DateTime(now.AddYears(-1).Year, 1, 1).ToString("yyyy-MM-dd"));

				filter += " And ";

				filter += string.Format(
					"int({0})<=#{1}#", 
					fieldName, 
					new DateTime(now.AddYears(-1).Year, 12, 31).ToString("yyyy-MM-dd"));
			}
			else if(mode == DateMode.PrevYearX)
			{
				filter = string.Format(
					"int({0})>=#{1}#", 
					fieldName, 
					new DateTime(now.AddYears(-2).Year, 1, 1).ToString("yyyy-MM-dd"));

				filter += " And ";

				filter += string.Format(
					"int({0})<=#{1}#", 
					fieldName, 
					new DateTime(now.AddYears(-2).Year, 12, 31).ToString("yyyy-MM-dd"));
			}

			return filter;
		}

		/// <summary>
		/// Runs the query and joins the first column of every row with commas. Rows 3 and 7 give
		/// "3,7". The reader is closed even if reading throws.
		/// </summary>
		public static string GetIdString(string sqlQuery)
		{
			OleDbDataReader reader;
			string ret = "";

			reader = null;
			try
			{
				reader = AppObjects.AccessDB.GetDataReader(sqlQuery);
				while (reader.Read())
				{
					if (ret != "")
						ret += ",";
					ret += reader[0].ToString();
				}
			}
			finally
			{
				if (reader != null)
					reader.Close();
			}

			// With no rows the result is "0", never an empty string.
			if (ret == "")
				ret = "0";

			return ret;
		}
	}
}
