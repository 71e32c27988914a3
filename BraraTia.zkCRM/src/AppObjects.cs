/*
 * Holds process-wide static state shared across the application: the Access database wrapper,
 * loaded tables and schema, two web service clients, and cached column lists for the customer and
 * product grids. Each of the four column getters starts from a fixed comma list of built-in
 * columns, appends the enabled rows of System_CustomFields for one table, splits the result and
 * caches it for the rest of the process. AccessDB must be assigned and its connection open before
 * any getter is first read, because each getter runs a reader query on it.
 */
using System; 
using System.Data; 
using System.Windows.Forms; 
using BraraTia.zkCRM.XmlObject;

namespace BraraTia.zkCRM
{
    /// <summary>
    /// 应用程序大型对象类
    /// </summary>
    /// <remarks>
    /// 编制日期：2009年01月01日
    /// 修改日期：2009年11月30日
    /// </remarks>
    public class AppObjects
    {
        /// <summary>
        /// Shared wrapper that the column getters below query; it stays null until assigned, and
        /// reading a getter before then throws.
        /// </summary>
        public static MSAccessEntry AccessDB = null; //---数据库处理模块
        public static DataTable SystemTable = null; //---数据国家区域Table
        public static DataSet Schema = null;
        public static XmlDataTypeSet DataTypeSet = null;

        /// <summary>
        /// Null means not yet loaded; once filled, the same array is returned on every read and
        /// nothing in this class resets it, so custom fields enabled or disabled later only show
        /// after a restart.
        /// </summary>
        private static string[] m_CustomerColumnCaptions = null;
        /// <summary>
        /// 取得客户信息列显示字段标题
        /// </summary>
        public static string[] CustomerColumnCaptions
        {
            get
            {
                if (m_CustomerColumnCaptions != null) return m_CustomerColumnCaptions;
                // The 13 built-in captions are in the same order as the 13 names in
                // CustomerColumnNames, so index i of one array labels index i of the other; both
                // lists are then extended by queries with the same filter.
                string strColumnCaptions = "客户名称,手机,电话,传真,邮箱,网址,邮编,地址,备注,类型,来源,区域,标值";
                System.Data.OleDb.OleDbDataReader dr;
                dr = AppObjects.AccessDB.GetDataReader("Select Caption From System_CustomFields Where TableName='Customer_List' And Enabled=True");
                while (dr.Read())
                {
                    strColumnCaptions += "," + dr[0].ToString();
                }
                // The reader is closed before the split so the shared connection is free for the
                // next query.
                dr.Close();
                // Example: with two enabled custom fields the split yields the 13 fixed entries
                // plus 2, 15 in all; with none it yields just the 13.
                m_CustomerColumnCaptions = strColumnCaptions.Split(new Char[] { ',' });
                return m_CustomerColumnCaptions;
            }
        }

        private static string[] m_CustomerColumnNames;
        /// <summary>
        /// 取得客户信息列显示字段名
        /// </summary>
        public static string[] CustomerColumnNames
        {
            get
            {
                // Same lazy cache rule as the captions: filled on first read and never refreshed.
                if (m_CustomerColumnNames != null) return m_CustomerColumnNames;
                string strColumnNames = "Name,Mobile,Tel,Fax,Email,Web,Postalcode,Address,Description,Type,OriginType,AreaType,Rank";
                System.Data.OleDb.OleDbDataReader dr;
                dr = AppObjects.AccessDB.GetDataReader("Select Name From System_CustomFields Where TableName='Customer_List' And Enabled=True");
                while (dr.Read())
                {
                    strColumnNames += "," + dr[0].ToString();
                }
                dr.Close();
                m_CustomerColumnNames = strColumnNames.Split(new Char[] { ',' });
                return m_CustomerColumnNames;
            }
        }

        private static string[] m_ProductColumnCaptions;
        /// <summary>
        /// 取得产品列显示的字段标题
        /// </summary>
        public static string[] ProductColumnCaptions
        {
            get
            {
                if (m_ProductColumnCaptions != null) return m_ProductColumnCaptions;
                // The 7 product captions line up by index with the 7 names in ProductColumnNames.
                string strColumnCaptions = "产品名称,产品类型,单位,市场价格,成本价格,库存量,备注";
                System.Data.OleDb.OleDbDataReader dr;
                dr = AppObjects.AccessDB.GetDataReader("Select Caption From System_CustomFields Where TableName='Sales_Product_List' And Enabled=True");
                while (dr.Read())
                {
                    strColumnCaptions += "," + dr[0].ToString();
                }
                dr.Close();
                m_ProductColumnCaptions = strColumnCaptions.Split(new Char[] { ',' });
                return m_ProductColumnCaptions;
            }
        }

        private static string[] m_ProductColumnNames;
        /// <summary>
        /// 取得产品列显示的字段名
        /// </summary>
        public static string[] ProductColumnNames
        {
            get
            {
                if (m_ProductColumnNames != null) return m_ProductColumnNames;
                // Custom field names come from the Name column here and the captions from the
                // Caption column, with the same table filter.
                string strColumnNames = "Name,Type,Unit,SalesPrice,StockPrice,Amount,Description";
                System.Data.OleDb.OleDbDataReader dr;
                dr = AppObjects.AccessDB.GetDataReader("Select Name From System_CustomFields Where TableName='Sales_Product_List' And Enabled=True");
                while (dr.Read())
                {
                    strColumnNames += "," + dr[0].ToString();
                }
                dr.Close();
                m_ProductColumnNames = strColumnNames.Split(new Char[] { ',' });
                return m_ProductColumnNames;
            }
        }

        /// <summary>
        /// Both service clients are created once, at type initialization, and shared by every
        /// caller.
        /// </summary>
        public static BraraTia.zkCRM.SmService.WebService sms = new BraraTia.zkCRM.SmService.WebService();
        /// <summary>
        /// 办公家园Web服务对象
        /// </summary>
        public static OfficeOneService.OfficeOneService service = new OfficeOneService.OfficeOneService();

        /// <summary>
        /// Starts at 0 and is only changed by code that records a customer id here.
        /// </summary>
        public static int LastOpCustomerId = 0; //用于在新建日程时，设置常用操作
    } 
}
