// Stand-in for System.Data.OleDb: the Jet SQL dialect, Jet functions and Jet types on top of SQLite (Mono.Data.Sqlite).
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    static class Jet
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        const RegexOptions I = RegexOptions.IgnoreCase;

        internal static T Run<T>(Func<T> f)
        {
            try { return f(); }
            catch (SqliteException e) { throw new OleDbException(e.Message, e); }
        }

        // Dates are kept as ISO text: the date alone at midnight, so that text order is Jet's date order.
        internal static string Iso(DateTime d)
        {
            return d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", Inv);
        }

        internal static DateTime? Date(object v)
        {
            DateTime d;
            return v is string && DateTime.TryParse((string)v, Inv, DateTimeStyles.None, out d) ? d : (DateTime?)null;
        }

        // The only interval the code uses.
        internal static void Years(object interval)
        {
            if (!"yyyy".Equals(interval)) throw new NotSupportedException(interval.ToString());
        }

        // Jet SQL to SQLite. String literals are set aside first; a literal that is exactly a
        // DateTime.ToString() of the current culture becomes ISO text.
        internal static string Sql(string sql)
        {
            var lits = new List<string>();
            string s = Regex.Replace(sql, "'(?:[^']|'')*'", m =>
            {
                string v = m.Value.Substring(1, m.Length - 2).Replace("''", "'");
                DateTime d;
                lits.Add(DateTime.TryParse(v, out d) && d.ToString() == v ? "'" + Iso(d) + "'" : m.Value);
                return "\u0001" + (lits.Count - 1) + "\u0002";
            });
            s = Regex.Replace(s, "#([^#]+)#", m => "'" + Iso(DateTime.Parse(m.Groups[1].Value, Inv)) + "'");
            s = Regex.Replace(s, @"\b(True|False)\b", m => m.Value.Length == 4 ? "1" : "0", I);
            s = Regex.Replace(s, "-(?=-)", "- ");
            s = Regex.Replace(s, @"^\s*Delete\s+(\*\s*)?(From\s+)?", "Delete From ", I);
            // In ((Select ...)) would be a one-item list holding a scalar subquery.
            for (Match m; (m = Regex.Match(s, @"\bIn\s*\(\s*(\()\s*Select\b", I)).Success;)
            {
                int p = m.Groups[1].Index;
                s = s.Remove(End(s, p + 1), 1).Remove(p, 1);
            }
            for (Match m; (m = Regex.Match(s, @"\bSelect\s+(Distinct\s+)?(Top\s+(\d+)\s+)", I)).Success;)
            {
                var top = m.Groups[2];
                s = s.Insert(End(s, top.Index), " Limit " + m.Groups[3].Value).Remove(top.Index, top.Length);
            }
            return Regex.Replace(s, "\u0001(\\d+)\u0002", m => lits[int.Parse(m.Groups[1].Value)]);
        }

        // Where the statement begun before i ends: its unmatched ')' or the end.
        static int End(string s, int i)
        {
            for (int depth = 0; i < s.Length; i++)
                if (s[i] == '(') depth++;
                else if (s[i] == ')' && depth-- == 0) return i;
            return s.Length;
        }

        // Columns take Jet's CLR types: by declared type, or by value for expressions;
        // Int64 (AutoNumber, Count) becomes Int32.
        internal static void Load(SqliteDataReader r, DataTable t, bool rows)
        {
            var data = new List<object[]>();
            while (rows && r.Read())
            {
                var v = new object[r.FieldCount];
                r.GetValues(v);
                data.Add(v);
            }
            for (int i = 0; i < r.FieldCount; i++)
            {
                Type type = r.GetDataTypeName(i) != "" ? r.GetFieldType(i) : null;
                foreach (var v in data)
                    if (type == null && !(v[i] is DBNull) || v[i] is double && type == typeof(long)) type = v[i].GetType();
                t.Columns.Add(r.GetName(i), type == typeof(long) ? typeof(int) : type ?? typeof(object));
            }
            foreach (var v in data) t.Rows.Add(v);
            t.AcceptChanges();
        }
    }

    // Int(date): the date without its time of day.
    [SqliteFunction(Name = "Int", Arguments = 1, FuncType = FunctionType.Scalar)]
    sealed class JetInt : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            DateTime? d = Jet.Date(a[0]);
            return d == null ? a[0] : Jet.Iso(d.Value.Date);
        }
    }

    [SqliteFunction(Name = "DatePart", Arguments = 2, FuncType = FunctionType.Scalar)]
    sealed class JetDatePart : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            Jet.Years(a[0]);
            DateTime? d = Jet.Date(a[1]);
            return d == null ? null : (object)d.Value.Year;
        }
    }

    [SqliteFunction(Name = "DateAdd", Arguments = 3, FuncType = FunctionType.Scalar)]
    sealed class JetDateAdd : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            Jet.Years(a[0]);
            DateTime? d = Jet.Date(a[2]);
            return d == null ? null : Jet.Iso(d.Value.AddYears(Convert.ToInt32(a[1])));
        }
    }

    // Jet counts the year boundaries crossed.
    [SqliteFunction(Name = "DateDiff", Arguments = 3, FuncType = FunctionType.Scalar)]
    sealed class JetDateDiff : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            Jet.Years(a[0]);
            DateTime? d1 = Jet.Date(a[1]), d2 = Jet.Date(a[2]);
            return d1 == null || d2 == null ? null : (object)(d2.Value.Year - d1.Value.Year);
        }
    }

    // Format(date, 'yyyy-MM'): the date formats the code uses read the same in .NET.
    [SqliteFunction(Name = "Format", Arguments = 2, FuncType = FunctionType.Scalar)]
    sealed class JetFormat : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            DateTime? d = Jet.Date(a[0]);
            return d != null ? d.Value.ToString((string)a[1], CultureInfo.InvariantCulture) : a[0];
        }
    }
}
