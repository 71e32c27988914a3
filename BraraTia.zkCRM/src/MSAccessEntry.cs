/*
 * Wraps one OleDbConnection to an Access database and turns table names, field names and filter
 * strings into SQL text before running it. The connection is opened only by Open and closed by
 * Close or Dispose, so callers must call Open before most queries; the adapter-based methods can
 * also run on a closed connection because Fill opens it and restores its state. Each command or
 * adapter is disposed in a finally block, but a reader returned by GetDataReader belongs to the
 * caller, who must close it. Only ExecuteNoQuery, and so Insert and Update, records the statement
 * in LastSqlCommand.
 */
using System; 
using System.Collections; 
using System.Data.OleDb; 
using System.Data; 
using BraraTia.zkCRM.XmlObject; 

namespace BraraTia.zkCRM
{
    /// <summary>
    /// MSAccessEntry 类用于对Access数据库的访问。 
    /// </summary>
    public class MSAccessEntry : IDisposable
    { 
        /// <summary>
        /// The single connection every method uses; Dispose sets it to null, after which query
        /// methods cannot be used.
        /// </summary>
        protected OleDbConnection cn;
        /// <summary>
        /// Starts empty and is set only after a non-query statement succeeds, so a failing
        /// statement leaves the previous text in place.
        /// </summary>
        private string m_LastSqlCommand = "";

        public MSAccessEntry(string connectionString)
        {
            // The constructor only creates the connection; nothing is opened until Open is called.
            cn = new OleDbConnection(connectionString);
        }
        //---最后执行的Sql语句
        public string LastSqlCommand
        {
            get { return m_LastSqlCommand; }
        }
        /// <summary>
        /// 执行不返回的 SQL 语句，返回受影响的行数
        /// </summary>
        /// <param name="sqlQuery"> 执行的SQL语句 </param>
        /// <returns> 返回受影响的行数 </returns>
        public int ExecuteNoQuery(string sqlQuery)
        {
            OleDbCommand cmd = null;
            int iResult = 0;
            try
            {
                cmd = cn.CreateCommand();
                cmd.CommandText = sqlQuery;
                iResult = cmd.ExecuteNonQuery();
                // Recorded only after ExecuteNonQuery returns, so an exception skips this
                // assignment.
                m_LastSqlCommand = sqlQuery;

                return iResult;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null; 
                }
            }
        }
        /// <summary>
        /// 更新指定记录的二进制值，为了解决图像等数据的显示问题
        /// </summary>
        /// <param name="tableName"> 表名 </param>
        /// <param name="fieldName"> 字段名 </param>
        /// <param name="value"> 更新的值 </param>
        /// <param name="filter"> 更新过滤字串 </param>
        /// <returns> 返回受影响的行数 </returns>
        public int UpdateBinaryFieldValue(string tableName, string fieldName, byte[] value, string filter)
        {
            // An empty or null filter adds no Where clause, so the field is set in every row of
            // the table; for example table T, field Photo, filter "Id=3" gives "Update T Set
            // Photo=@BinaryValue Where Id=3".
            if (!string.IsNullOrEmpty(filter))
                filter = "Where " + filter;
            using (OleDbCommand cmd = new OleDbCommand(string.Format("Update {0} Set {1}=@BinaryValue {2}", tableName, fieldName, filter), cn))
            {
                // The bytes travel as a parameter rather than as SQL text; OleDb binds parameters
                // by position, and this statement has exactly one placeholder.
                OleDbParameter param = new OleDbParameter("@BinaryValue", OleDbType.Binary);
                param.Value = value;
                cmd.Parameters.Add(param);
                // This statement bypasses ExecuteNoQuery, so LastSqlCommand is not updated.
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 向表中插入一条记录
        /// </summary>
        /// <param name="tableName"> 表名 </param>
        /// <param name="Fields"> 字段列表集合，字段名与字段值对应 </param>
        /// <returns> 返回受影响的行数 </returns>
        public int Insert(string tableName, XmlFieldCollection Fields)
        {
            // Running through ExecuteNoQuery means the generated insert text ends up in
            // LastSqlCommand.
            string sqlstring = SqlHelper.GetInsertSqlString(tableName, Fields);
            return ExecuteNoQuery(sqlstring);
        }
        /// <summary>
        /// 执行返回只读游标的SQL语句
        /// </summary>
        /// <param name="sqlQuery"> sql语句 </param>
        /// <returns> 返回OleDbDataReader </returns>
        public OleDbDataReader GetDataReader(string sqlQuery)
        {
            // With CommandBehavior.Default, closing the reader leaves the connection open.
            return GetDataReader(sqlQuery, CommandBehavior.Default);
        }
        public object GetMaxValue(string tableName, string field, string filter)
        {
            // The maximum is the first row after a descending sort; for field Id, table T and
            // filter "Id<100" the text becomes "Select Top 1 Id From T  Where Id<100 Order By Id
            // Desc".
            string sql = "Select Top 1 {0} From {1} {2} Order By {0} Desc";
            sql = string.Format(sql, field, tableName, ((filter == "") ? "" : " Where " + filter));
            // An empty table gives no row, which GetValue turns into null.
            return GetValue(sql);
        }
        public object GetMaxValue(string tableName, string field)
        {
            return GetMaxValue(tableName, field, "");
        }
        public object GetMinValue(string tableName, string field, string filter)
        {
            // Mirror of GetMaxValue with an ascending sort, so the first row holds the smallest
            // value.
            string sql = "Select Top 1 {0} From {1} {2} Order By {0} Asc";
            sql = string.Format(sql, field, tableName, ((filter == "") ? "" : " Where " + filter));
            return GetValue(sql);
        }
        public object GetMinValue(string tableName, string field)
        {
            return GetMinValue(tableName, field, "");
        }
        /// <summary>
        /// 取指定表的记录数
        /// </summary>
        /// <param name="tableName"> 表名 </param>
        /// <param name="filter"> 过滤语句 </param>
        /// <returns> 返回记录数 </returns>
        public int Count(string tableName, string filter)
        {
            // Count(0) counts every row that passes the filter, including rows with null fields.
            string sqlQuery = "Select Count(0) From " + tableName;
            // Only an empty string means no filter; any other text is appended after Where as is.
            if (filter != "")
            {
                sqlQuery += " Where " + filter;
            }
            object result = GetValue(sqlQuery);
            return (int)result;
        }
        /// <summary>
        /// 执行返回只读游标的SQL语句
        /// </summary>
        /// <param name="sqlQuery"> sql语句 </param>
        /// <param name="cmdBehavior"> OleDbDataReader 访问选项 </param>
        /// <returns> 返回OleDbDataReader </returns>
        public OleDbDataReader GetDataReader(string sqlQuery, CommandBehavior cmdBehavior)
        {
            OleDbCommand cmd = null;
            //执行SQL返回数据
            try
            {
                cmd = cn.CreateCommand();
                cmd.CommandText = sqlQuery;
                OleDbDataReader reader = cmd.ExecuteReader(cmdBehavior);
                // The command is disposed in the finally block once the reader has been created,
                // and the reader is returned to the caller, who must close it before the
                // connection can run another reader.
                return reader;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
            }
        }
        /// <summary>
        /// 获取表内容
        /// </summary>
        /// <param name="tableName"> 表名 </param>
        public DataTable GetDataTable(string tableName)
        {
            // The DataTable is named after tableName so it can be found by name in a DataSet
            // later.
            return GetDataTable(tableName, "Select * From " + tableName);
        }
        /// <summary>
        /// 获取DataTable对象
        /// </summary>
        /// <param name="sqlQuery"> sql语句 </param>
        public DataTable GetDataTable(string tableName, string sqlQuery)
        {
            OleDbDataAdapter adp = null;
            DataTable dt = null;
            try 
            {
                adp = new OleDbDataAdapter(sqlQuery, cn);
                dt = new DataTable(tableName);
                // Fill opens a closed connection for the duration of the call and closes it again,
                // so this works before Open.
                adp.Fill(dt);
                return dt;
            }
            finally
            {
                if (adp != null)
                {
                    adp.Dispose();
                    adp = null;
                }
            }
        }
        /// <summary>
        /// 更新指定记录
        /// </summary>
        /// <param name="tableName"> 表名 </param>
        /// <param name="Field"> 字段 </param>
        /// <param name="Value"> 字段值 </param>
        /// <param name="filter"> 过滤语句 </param>
        /// <returns> 返回受影响的行数 </returns>
        public int Update(string tableName, string Field, object Value, string filter)
        {
            // Delegates building the text to SqlHelper and runs it through ExecuteNoQuery, which
            // records it in LastSqlCommand.
            string sqlstring = SqlHelper.GetUpdateSqlString(tableName, Field, Value, filter);
            return ExecuteNoQuery(sqlstring);
        }
        /// <summary>
        /// 获取一个指定单一值
        /// </summary>
        /// <param name="sqlQuery"> sql语句 </param>
        /// <returns> 返回读取的值 </returns>
        public object GetValue(string sqlQuery)
        {
            return GetValue(sqlQuery, null);
        }
        /// <summary>
        /// 获取一个指定单一值
        /// </summary>
        /// <param name="sqlQuery"> sql语句 </param>
        /// <param name="DefaultValue"> 默认值 </param>
        /// <returns> 返回读取的值 </returns>
        public object GetValue(string sqlQuery, object DefaultValue)
        {
            OleDbCommand cmd = null;
            object value;
            try
            {
                cmd = new OleDbCommand(sqlQuery, cn);
                value = cmd.ExecuteScalar();
            }        
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
            }
            // Both outcomes with no usable value map to DefaultValue: no rows gives null and a
            // database null gives DBNull; for example GetValue("Select Max(x) From T", 0) on an
            // empty table returns 0.
            if (value is System.DBNull) return DefaultValue; 
            else if(value != null) return value;
            else return DefaultValue;
        }
        /// <summary>
        /// 根据sql语句取行的所有集合
        /// </summary>
        public ArrayList GetRowValues(string sqlQuery)
        {
            // Stays null when the query returns no rows, so callers must check for null rather
            // than for an empty list.
            ArrayList values = null;
            OleDbCommand cmd = null;
            OleDbDataReader reader = null;
            try 
            {
                cmd = new OleDbCommand(sqlQuery, cn);
                reader = cmd.ExecuteReader();
                // Only the first row is read; any further rows are ignored. Values are added in
                // column order.
                if (reader.Read())
                {
                    values = new ArrayList();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        values.Add(reader[i]);
                    }
                }
                // The reader is closed here, before the command is disposed, so the connection is
                // free for the next query.
                reader.Close();
                return values;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
            }
        }
        /// <summary>
        /// 获取Schema
        /// </summary>
        public DataSet GetSchema()
        {
            OleDbDataAdapter da = null;
            try
            { 
                // Table names come from the shared AppObjects.AccessDB instance, while the schema
                // reads below use this instance's connection, so AccessDB must be assigned and
                // open first.
                string[] tableNames = AppObjects.AccessDB.GetTables();
                da = new OleDbDataAdapter();
                DataSet tempDataSet = new DataSet();
                for (int i = 0; i < tableNames.Length; i++)
                {
                    // Names that start with "~" are skipped and get no schema table.
                    if (!tableNames[i].StartsWith("~"))
                    {
                        string tableName = tableNames[i];
                        da.SelectCommand = new OleDbCommand("Select * From " + tableName, cn);
                        // FillSchema adds columns and keys under the table's name but loads no
                        // rows.
                        da.FillSchema(tempDataSet, SchemaType.Source, tableName);
                    }
                }
                return tempDataSet;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (da != null)
                {
                    da.Dispose();
                    da = null;
                }
            }
        }
        /// <summary>
        /// 获取数据集
        /// </summary>
        /// <param name="Tables"> 表名 </param>
        /// <param name="Querys"> 执行语句 </param>
        public DataSet GetDataSet(string[] Tables, string[] Querys)
        {
            // Null is returned for an empty list or when tables and queries differ in count;
            // otherwise query i is filled into table i, and a name used twice adds rows to the
            // same DataTable.
            if (Tables.Length == 0) return null;
            if (Tables.Length != Querys.Length) return null;
            OleDbDataAdapter adp = new OleDbDataAdapter();
            DataSet ds = new DataSet();
            for (int i = 0; i < Tables.Length; ++i)
            {
                adp.SelectCommand = new OleDbCommand(Querys[i], cn);
                adp.Fill(ds, Tables[i]);
            }
            return ds;
        }
        /// <summary>
        /// 获取数据库中的表名
        /// </summary>
        /// <returns> 表名列表 </returns>
        public string[] GetTables()
        {
            // GetOleDbSchemaTable needs an open connection; the fourth restriction filters on
            // TABLE_TYPE, and the first three, left null, match any catalog, schema and name.
            DataTable dt = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "table" });
            string[] tables = new string[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 2 of the OLE DB tables rowset is TABLE_NAME.
                tables[i] = dt.Rows[i].ItemArray[2].ToString();
            }
            return tables;
        }
        /// <summary>
        /// 压缩Access数据库
        /// </summary>
        public static void CompactAccessDB(string connectionString, string accessFile)
        {
            object engine, RealDestConn;
            // The Jet engine is created through its COM ProgID and called late-bound, so no JRO
            // reference is needed at compile time.
            engine = System.Activator.CreateInstance(Type.GetTypeFromProgID("JRO.JetEngine"));
            String TempMDBFileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tempdb.mdb");
            // The compacted copy is written to a fixed temp path; any leftover file is deleted
            // first because the destination of a compact must not already exist.
            System.IO.File.Delete(TempMDBFileName);
            RealDestConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + TempMDBFileName + ";Jet OLEDB:Engine Type=5";
            object[] oParams;
            //压缩
            oParams = new object[] { connectionString, RealDestConn };
            // connectionString must describe the source database accessFile, and any open
            // connection to that file should be closed first, since the file is deleted and
            // replaced below.
            engine.GetType().InvokeMember("CompactDatabase", System.Reflection.BindingFlags.InvokeMethod, null,
                engine, oParams);
            //删除原文件
            System.IO.File.Delete(accessFile);
            //文件改名，进行还原
            System.IO.File.Move(TempMDBFileName, accessFile);
            // Releases the COM engine so it does not hold Jet resources after the compact.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(engine);
            engine = null;
        }

        /// <summary>
        /// 关闭数据库
        /// </summary>
        public void Close()
        {
            // Closes only an open connection, so calling Close twice, or after Dispose, does
            // nothing.
            if (cn != null && cn.State != ConnectionState.Closed) cn.Close();
        }

        /// <summary>
        /// 打开数据库
        /// </summary>
        public void Open()
        {
            // Opens only when not already open, so repeated calls are harmless; after Dispose the
            // null check makes it do nothing.
            if (cn != null && cn.State != ConnectionState.Open) cn.Open();
        }

        /// <summary>
        /// 释放MSAccessEntry类使用的所有资源
        /// </summary>
        public void Dispose()
        {
            // Setting cn to null makes a second Dispose a no-op.
            if (cn != null)
            {
                Close();
                cn.Dispose();
                cn = null;
            }
        }
    } 
}
