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

        // The Jet functions are bound to each connection as it opens.
        static OleDbConnection()
        {
            foreach (var t in new[] { typeof(JetInt), typeof(JetDatePart), typeof(JetDateAdd), typeof(JetDateDiff), typeof(JetFormat) })
                SqliteFunction.RegisterFunction(t);
        }

        public OleDbConnection() { }
        public OleDbConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString { get; set; }
        public ConnectionState State { get { return Db == null ? ConnectionState.Closed : ConnectionState.Open; } }

        // Only Data Source counts; provider and password are Jet's business.
        public void Open()
        {
            string file = Regex.Match(ConnectionString ?? "", @"Data Source\s*=\s*([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
            var db = new SqliteConnection("Data Source=" + file.Trim().Replace('\\', '/') + ";FailIfMissing=True");
            db.Open();
            Db = db;
        }

        public void Close()
        {
            if (Db != null) Db.Dispose();
            Db = null;
        }

        public void Dispose() { Close(); }

        public OleDbCommand CreateCommand() { return new OleDbCommand(null, this); }

        // User tables only (the code asks for "table"); TABLE_NAME is the third column, as in Jet.
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            // The schema Guid and the restrictions are ignored, so every call returns this list of
            // tables whatever is asked for; the real method uses both to choose the rowset it
            // returns.
            return new OleDbCommand("Select Null As TABLE_CATALOG, Null As TABLE_SCHEMA, name As TABLE_NAME From sqlite_master Where type='table' And name Not Like 'sqlite%' Order By name", this)
                .Load(new DataTable("Tables"), true);
        }
    }

    public sealed class OleDbParameter
    {
        public OleDbParameter(string name, OleDbType type) { ParameterName = name; }

        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public sealed class OleDbCommand : IDisposable
    {
        public OleDbCommand(string cmdText, OleDbConnection connection) { CommandText = cmdText; Connection = connection; }

        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        public List<OleDbParameter> Parameters { get; } = new List<OleDbParameter>();

        public void Dispose() { }

        SqliteCommand Make()
        {
            if (Connection == null || Connection.Db == null) throw new InvalidOperationException("连接未打开。");
            var c = Connection.Db.CreateCommand();
            c.CommandText = Jet.Sql(CommandText);
            // Parameters are handed to SQLite by their names, whereas the real OleDbCommand binds
            // them by position and ignores the names.
            foreach (var p in Parameters) c.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value));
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
                using (var r = c.ExecuteReader())
                    Jet.Load(r, t, rows);
                return t;
            });
        }
    }

    public sealed class OleDbDataReader
    {
        readonly DataTable table;
        int row = -1;

        internal OleDbDataReader(DataTable table) { this.table = table; }

        public int FieldCount { get { return table.Columns.Count; } }
        public object this[int i] { get { return table.Rows[row][i]; } }
        public object this[string name] { get { return table.Rows[row][name]; } }

        public bool Read() { return ++row < table.Rows.Count; }
        /// <summary>
        /// Close does nothing in this stub, and ExecuteReader ignores the CommandBehavior it is
        /// given, unlike the real reader, which closes the connection on Close when it was opened
        /// with CommandBehavior.CloseConnection.
        /// </summary>
        public void Close() { }
    }

    public sealed class OleDbDataAdapter : IDisposable
    {
        public OleDbDataAdapter() { }
        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection) { SelectCommand = new OleDbCommand(selectCommandText, connection); }

        public OleDbCommand SelectCommand { get; set; }

        public void Fill(DataTable dataTable) { SelectCommand.Load(dataTable, true); }

        public void Fill(DataSet dataSet, string srcTable) { Fill(dataSet.Tables.Add(srcTable)); }

        // The columns only (nothing reads the schema's keys or sizes).
        public void FillSchema(DataSet dataSet, SchemaType schemaType, string srcTable) { SelectCommand.Load(dataSet.Tables.Add(srcTable), false); }

        public void Dispose() { }
    }
}
