/*
 * Represents one row of a table keyed by Id, loaded lazily through AppObjects.AccessDB and written
 * back with SQL built by SqlHelper. m_Fields holds every known value, and m_Changed holds the same
 * XmlField objects for fields set through the indexer, so Save sends only those. Reading Fields or
 * the indexer triggers the first load, but assigning does not, and a later load keeps the pending
 * values. ChangeId empties both lists so the next read loads the new row.
 */
using System;
using System.Data;
using System.Data.OleDb;
using BraraTia.zkCRM.XmlObject;

namespace BraraTia.zkCRM
{
    /// <summary>
    /// 以 Id 为主键的一条表记录：首次读取时加载，保存时新增或只更新改过的字段
    /// </summary>
    public class SqlRecord
    {
        private string m_TableName;
        private int m_Id;
        private bool m_Loaded;
        private XmlFieldCollection m_Fields = new XmlFieldCollection();
        /// <summary>
        /// Entries here are the same objects as in m_Fields, so setting a field again changes the
        /// pending value without adding it twice.
        /// </summary>
        private XmlFieldCollection m_Changed = new XmlFieldCollection(); //---修改过的字段

        /// <param name="id"> 0 表示新记录 </param>
        public SqlRecord(string tableName, int id)
        {
            m_TableName = tableName;
            m_Id = id;
        }

        /// <summary>
        /// 已赋值或已加载的字段
        /// </summary>
        public XmlFieldCollection Fields
        {
            get
            {
                Load();
                return m_Fields;
            }
        }

        public object this[string fieldName]
        {
            get
            {
                XmlField field = Fields[fieldName];
                return field == null ? null : field.Value;
            }
            set
            {
                // This uses m_Fields rather than Fields, so assigning never triggers a load.
                // Because the field is now in m_Changed, a later FetchValue keeps this value
                // instead of overwriting it.
                XmlField field = m_Fields[fieldName];
                if (field == null)
                {
                    field = new XmlField(fieldName, value);
                    m_Fields.Add(field);
                }
                else
                    field.Value = value;
                if (!m_Changed.Contains(fieldName))
                    m_Changed.Add(field);
            }
        }

        private void Load()
        {
            // Id 0 means a new record and never queries the database. A negative Id is never
            // loaded either.
            if (!m_Loaded && m_Id > 0)
                FetchValue();
        }

        /// <summary>
        /// 改为指向另一条记录，丢弃已加载和已修改的值
        /// </summary>
        public void ChangeId(int id)
        {
            m_Id = id;
            m_Loaded = false;
            m_Fields.Clear();
            m_Changed.Clear();
        }

        /// <summary>
        /// 从数据库加载记录，已修改未保存的字段保留
        /// </summary>
        public void FetchValue()
        {
            // This flag is set before the query, so a missing row or a failed query is not retried
            // on every read until ChangeId resets it.
            m_Loaded = true;
            DataTable dt = AppObjects.AccessDB.GetDataTable(m_TableName, SqlHelper.GetSelectString(m_TableName, "*", "Id=" + m_Id));
            if (dt.Rows.Count == 0)
                return;
            foreach (DataColumn column in dt.Columns)
            {
                XmlField field = m_Fields[column.ColumnName];
                if (field == null)
                    m_Fields.Add(new XmlField(column.ColumnName, dt.Rows[0][column]));
                else if (!m_Changed.Contains(column.ColumnName))
                    field.Value = dt.Rows[0][column];
            }
        }

        /// <summary>
        /// 用查询语句的结果填充 row 中同名的列，row 不加入其表
        /// </summary>
        public void FetchRow(DataRow row, string sqlQuery)
        {
            DataTable dt = AppObjects.AccessDB.GetDataTable(m_TableName, sqlQuery);
            if (dt.Rows.Count == 0)
                return;
            foreach (DataColumn column in dt.Columns)
            {
                if (row.Table.Columns.Contains(column.ColumnName))
                    row[column.ColumnName] = dt.Rows[0][column];
            }
        }

        /// <summary>
        /// Id 为 0 时插入已赋值的字段，否则更新修改过的字段；数据库出错时返回 false
        /// </summary>
        public bool Save()
        {
            // With nothing changed, an existing record counts as saved, while a new record returns
            // false.
            if (m_Changed.Count == 0)
                return m_Id > 0;
            try
            {
                int rows;
                if (m_Id == 0)
                    rows = AppObjects.AccessDB.Insert(m_TableName, m_Changed);
                else
                    rows = AppObjects.AccessDB.ExecuteNoQuery(SqlHelper.GetUpdateSqlString(m_TableName, m_Changed, "Id=" + m_Id));
                // The list is cleared only after the statement runs. On OleDbException the changes
                // stay pending, so a later Save resends them.
                m_Changed.Clear();
                // If the statement touches no row, for example when no row has this Id, Save
                // returns false even though the pending changes were already cleared.
                return rows > 0;
            }
            catch (OleDbException)
            {
                return false;
            }
        }

        public void Delete()
        {
            // Only the row is deleted. The loaded values and m_Id stay, so a later Save would run
            // an UPDATE against the missing row.
            AppObjects.AccessDB.ExecuteNoQuery(SqlHelper.GetDeleteSqlString(m_TableName, "Id=" + m_Id));
        }
    }
}
