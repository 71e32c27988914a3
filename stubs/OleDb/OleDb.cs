// Stand-in for System.Data.OleDb (Jet/ACE): hands the work on to SQLite through Mono.Data.Sqlite.
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType { Binary = 128 }

    public sealed class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public sealed class OleDbException : DbException
    {
        internal OleDbException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class OleDbConnection : IDisposable
    {
        internal SqliteConnection Db;

        public OleDbConnection() { }
        public OleDbConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString { get; set; }
        public ConnectionState State { get { return Db == null ? ConnectionState.Closed : ConnectionState.Open; } }

        // Only Data Source counts; provider and password are Jet's business.
        public void Open()
        {
            Jet.Init();
            string file = Regex.Match(ConnectionString ?? "", @"Data Source\s*=\s*([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
            var db = new SqliteConnection("Data Source=" + file.Trim().Replace('\\', '/') + ";FailIfMissing=True");
            Jet.Run(() => { db.Open(); return 0; });
            Db = db;
        }

        public void Close()
        {
            if (Db != null) Db.Dispose();
            Db = null;
        }

        public void Dispose() { Close(); }

        public OleDbCommand CreateCommand() { return new OleDbCommand(null, this); }

        // User tables (or views) only, with Jet's column names; TABLE_NAME is the third.
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            var cmd = new OleDbCommand("Select Null As TABLE_CATALOG, Null As TABLE_SCHEMA, name As TABLE_NAME, Upper(type) As TABLE_TYPE"
                + " From sqlite_master Where type=? And name Not Like 'sqlite%' Order By name", this);
            object type = restrictions != null && restrictions.Length > 3 ? restrictions[3] : null;
            cmd.Parameters.AddWithValue("type", (type ?? "table").ToString().ToLowerInvariant());
            return cmd.Load(new DataTable("Tables"), true);
        }
    }

    public sealed class OleDbParameter
    {
        public OleDbParameter(string name, OleDbType type) { ParameterName = name; }
        public OleDbParameter(string name, object value) { ParameterName = name; Value = value; }

        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    // Bound by position, as Jet does.
    public sealed class OleDbParameterCollection : List<OleDbParameter>
    {
        public new OleDbParameter Add(OleDbParameter p) { base.Add(p); return p; }
        public OleDbParameter AddWithValue(string name, object value) { return Add(new OleDbParameter(name, value)); }
    }

    public sealed class OleDbCommand : IDisposable
    {
        public OleDbCommand() { }
        public OleDbCommand(string cmdText, OleDbConnection connection) { CommandText = cmdText; Connection = connection; }

        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        public void Dispose() { }

        SqliteCommand Make()
        {
            if (Connection == null || Connection.Db == null) throw new InvalidOperationException("连接未打开。");
            var c = Connection.Db.CreateCommand();
            c.CommandText = Jet.Sql(CommandText, Parameters.Count > 0);
            foreach (var p in Parameters) c.Parameters.Add(new SqliteParameter { Value = Jet.Arg(p.Value) });
            return c;
        }

        public int ExecuteNonQuery()
        {
            return Jet.Run(() => { using (var c = Make()) return c.ExecuteNonQuery(); });
        }

        public object ExecuteScalar()
        {
            var t = Load(new DataTable(), true);
            return t.Rows.Count > 0 ? t.Rows[0][0] : null;
        }

        public OleDbDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }

        // The rows are read at once, so the reader outlives its command.
        public OleDbDataReader ExecuteReader(CommandBehavior behavior) { return new OleDbDataReader(Load(new DataTable(), true)); }

        internal DataTable Load(DataTable t, bool rows)
        {
            return Jet.Run(() =>
            {
                using (var c = Make())
                using (var r = c.ExecuteReader(rows ? CommandBehavior.Default : CommandBehavior.KeyInfo))
                    Jet.Load(r, t, rows);
                return t;
            });
        }
    }

    public sealed class OleDbDataReader : IDisposable
    {
        readonly DataTable table;
        int row = -1;

        internal OleDbDataReader(DataTable table) { this.table = table; }

        public int FieldCount { get { return table.Columns.Count; } }
        public object this[int i] { get { return table.Rows[row][i]; } }
        public object this[string name] { get { return table.Rows[row][name]; } }

        public bool Read() { return ++row < table.Rows.Count; }
        public void Close() { }
        public void Dispose() { }
    }

    public sealed class OleDbDataAdapter : IDisposable
    {
        public OleDbDataAdapter() { }
        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection) { SelectCommand = new OleDbCommand(selectCommandText, connection); }

        public OleDbCommand SelectCommand { get; set; }

        public int Fill(DataTable dataTable)
        {
            int n = dataTable.Rows.Count;
            SelectCommand.Load(dataTable, true);
            return dataTable.Rows.Count - n;
        }

        public int Fill(DataSet dataSet, string srcTable) { return Fill(dataSet.Tables[srcTable] ?? dataSet.Tables.Add(srcTable)); }

        public DataTable[] FillSchema(DataSet dataSet, SchemaType schemaType, string srcTable)
        {
            return new[] { SelectCommand.Load(dataSet.Tables[srcTable] ?? dataSet.Tables.Add(srcTable), false) };
        }

        public void Dispose() { }
    }
}
