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
        static bool init;

        internal static void Init()
        {
            if (init) return;
            init = true;
            foreach (var t in new[] { typeof(JetInt), typeof(JetDatePart), typeof(JetDateAdd), typeof(JetDateDiff), typeof(JetFormat) })
                SqliteFunction.RegisterFunction(t);
        }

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

        internal static object Arg(object v)
        {
            return v is DateTime ? Iso((DateTime)v) : v;
        }

        // Jet SQL to SQLite. String literals are set aside first; a literal that is exactly a
        // DateTime.ToString() of the current culture becomes ISO text.
        internal static string Sql(string sql, bool positional)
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
            if (positional) s = Regex.Replace(s, @"@\w+", "?");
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
            int n = r.FieldCount;
            var data = new List<object[]>();
            while (rows && r.Read())
            {
                var v = new object[n];
                r.GetValues(v);
                data.Add(v);
            }
            var cols = new DataColumn[n];
            var schema = rows ? null : r.GetSchemaTable();
            var key = new List<DataColumn>();
            for (int i = 0; i < n; i++)
            {
                Type type = r.GetDataTypeName(i) != "" ? r.GetFieldType(i) : null;
                bool small = true;
                foreach (var v in data)
                {
                    if (v[i] is long) small &= (long)v[i] >= int.MinValue && (long)v[i] <= int.MaxValue;
                    if (type == null && !(v[i] is DBNull) || v[i] is double && type == typeof(long)) type = v[i].GetType();
                }
                if (type == typeof(long) && small) type = typeof(int);
                string name = r.GetName(i);
                DataColumn c = t.Columns[name];
                if (c != null && Array.IndexOf(cols, c) >= 0) c = t.Columns[name += i];
                cols[i] = c ?? t.Columns.Add(name, type ?? typeof(object));
                if (schema == null) continue;
                DataRow d = schema.Rows[i];
                cols[i].AllowDBNull = (bool)d["AllowDBNull"];
                cols[i].AutoIncrement = (bool)d["IsAutoIncrement"];
                if ((bool)d["IsKey"]) key.Add(cols[i]);
                if (type == typeof(string) && (int)d["ColumnSize"] < int.MaxValue) cols[i].MaxLength = (int)d["ColumnSize"];
            }
            if (key.Count > 0) t.PrimaryKey = key.ToArray();
            t.BeginLoadData();
            foreach (var v in data)
            {
                DataRow row = t.NewRow();
                for (int i = 0; i < n; i++) row[cols[i]] = v[i];
                t.Rows.Add(row);
                row.AcceptChanges();
            }
            t.EndLoadData();
        }

        // Intervals: the ones the code uses (yyyy) and the plain month and day.
        internal static int Part(string iv, DateTime d)
        {
            switch (iv.ToLowerInvariant()) { case "yyyy": return d.Year; case "m": return d.Month; case "d": return d.Day; }
            throw new NotSupportedException(iv);
        }

        internal static DateTime Add(string iv, int k, DateTime d)
        {
            switch (iv.ToLowerInvariant()) { case "yyyy": return d.AddYears(k); case "m": return d.AddMonths(k); case "d": return d.AddDays(k); }
            throw new NotSupportedException(iv);
        }

        // Jet counts the interval boundaries crossed.
        internal static int Diff(string iv, DateTime a, DateTime b)
        {
            switch (iv.ToLowerInvariant())
            {
                case "yyyy": return b.Year - a.Year;
                case "m": return (b.Year - a.Year) * 12 + b.Month - a.Month;
                case "d": return (b.Date - a.Date).Days;
            }
            throw new NotSupportedException(iv);
        }
    }

    // Int(x): a date loses its time of day, a number its fraction.
    [SqliteFunction(Name = "Int", Arguments = 1, FuncType = FunctionType.Scalar)]
    sealed class JetInt : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            DateTime? d = Jet.Date(a[0]);
            if (d != null) return Jet.Iso(d.Value.Date);
            return a[0] is double ? Math.Floor((double)a[0]) : a[0];
        }
    }

    [SqliteFunction(Name = "DatePart", Arguments = 2, FuncType = FunctionType.Scalar)]
    sealed class JetDatePart : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            DateTime? d = Jet.Date(a[1]);
            return d == null ? null : (object)Jet.Part((string)a[0], d.Value);
        }
    }

    [SqliteFunction(Name = "DateAdd", Arguments = 3, FuncType = FunctionType.Scalar)]
    sealed class JetDateAdd : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            DateTime? d = Jet.Date(a[2]);
            return d == null || a[1] is DBNull ? null : Jet.Iso(Jet.Add((string)a[0], Convert.ToInt32(a[1]), d.Value));
        }
    }

    [SqliteFunction(Name = "DateDiff", Arguments = 3, FuncType = FunctionType.Scalar)]
    sealed class JetDateDiff : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            DateTime? d1 = Jet.Date(a[1]), d2 = Jet.Date(a[2]);
            return d1 == null || d2 == null ? null : (object)Jet.Diff((string)a[0], d1.Value, d2.Value);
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
