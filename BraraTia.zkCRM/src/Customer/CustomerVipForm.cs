/*
 * Builds an 80/20 breakdown of order sales for the checked years: it lists either the top 20% of
 * customers or products by summed sales or gross profit, or the remaining 80%, then shows that
 * group's share of the total and charts it. Load fills the year and attribute menus and then runs
 * Count28. The object, point, measure and year items each rerun Count28, which fills the grid and
 * status text and then builds the chart. Customer mode uses CreateCustomerChart, split by
 * attribute category, and product mode uses CreateProductChart, built from the grid rows. The
 * chart table and title are kept in fields so the options dialog can redraw without querying. The
 * paired toolbar check items act as radio choices, and the mode state lives only in their Checked
 * flags.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using BraraTia.XmlObjects;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System.Data;
using BraraTia.zkCRM;
using DevExpress.XtraCharts ;
using BraraTia.zkCRM.Utils;
using BraraTia.zkCRM.XmlObject;

namespace BraraTia.zkCRM.Customer
{
	/// <summary>
	/// Summary description for CustomerVipForm.
	/// </summary>
	public class CustomerVipForm : DevExpress.XtraEditors.XtraForm
	{
        /// <summary>
        /// Chart display settings passed to Tools.DrawChart on every draw. They change only when
        /// the options dialog closes with OK.
        /// </summary>
        ViewType ChartViewType;
        bool ShowLegend = false;
        bool AsPercent = false;

        /// <summary>
        /// Created on the first options click and reused afterwards, so the dialog keeps its own
        /// state between openings.
        /// </summary>
        ChartTypeForm chartTypeForm = null;

		/// <summary>
		/// Holds components created with this container, such as barManager1 and SmallImages, and
		/// is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

        private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// Shows the selected customer or product group. Its data source is replaced by a new table
        /// on every Count28 run.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        /// <summary>
        /// chkObject1 and chkObject2 choose between customer analysis and product analysis. Count28
        /// and gridView1_DoubleClick branch on chkObject1.Checked.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem chkObject1;
        private DevExpress.XtraBars.BarCheckItem chkObject2;
        /// <summary>
        /// Filled at load with one check item per order year. Every query reads which of those
        /// items are checked.
        /// </summary>
        private DevExpress.XtraBars.BarSubItem bsYear;
        /// <summary>
        /// chkPoint1 selects the top 20% ordered by descending sums, and chkPoint2 the remaining
        /// 80% ordered by ascending sums.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem chkPoint1;
        private DevExpress.XtraBars.BarCheckItem chkPoint2;
        private DevExpress.XtraCharts.ChartControl chartControl1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private DevExpress.Utils.ImageCollection SmallImages;
        private DevExpress.XtraBars.BarButtonItem btnChartOption;
        /// <summary>
        /// Its first two links are the chkData1/chkData2 measure toggles from the designer, and
        /// from index 2 onward come the attribute items added in BindCountItems.
        /// </summary>
        private DevExpress.XtraBars.BarSubItem bsCountItems;
        /// <summary>
        /// chkData1 selects the SalesPrice measure and chkData2 the SalesPrice2 measure. Both
        /// Count28 and CreateCustomerChart read chkData1.Checked.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem chkData1;
        private DevExpress.XtraBars.BarCheckItem chkData2;
        /// <summary>
        /// Status-bar text rewritten by Count28 with the time range, total, group sum and share.
        /// </summary>
        private DevExpress.XtraBars.BarStaticItem lblStatus;
        private DevExpress.XtraGrid.Columns.GridColumn colId;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colMoney;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colType;
        /// <summary>
        /// Shows the grid's Type column as an icon. In the designer items, value 1 uses image 0 and
        /// value 2 uses image 1 of SmallImages.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox ddlType;
        private DevExpress.XtraBars.BarButtonItem btnPrint;
        /// <summary>
        /// These defaults match the first attribute item added in BindCountItems, which is created
        /// already checked.
        /// </summary>
        string SelectedDataTag = "Customer_Type|Type";
        /// <summary>
        /// Caption added to the customer chart title. It changes together with SelectedDataTag when
        /// an attribute item is clicked.
        /// </summary>
        string SelectedDataCaption = "特征－类型";
        /// <summary>
        /// Palette name passed to Tools.DrawChart. It can be changed only through the options
        /// dialog.
        /// </summary>
        string ChartPaletteName = "Nature Colors";
        /// <summary>
        /// When ShowTitle is false, DrawChart clears the chart titles after Tools.DrawChart has
        /// added them.
        /// </summary>
        bool ShowLabel = true;
        bool ShowTitle = true;

        /// <summary>
        /// Last chart table built, owned by this form. Each chart builder disposes the old table
        /// before creating a new one, and the parameterless DrawChart reuses it together with
        /// chartTitle.
        /// </summary>
        DataTable chartData;
        string chartTitle;

		/// <summary>
		/// Only creates the designer controls. Database reads wait until the Load event.
		/// </summary>
		public CustomerVipForm()
		{
            InitializeComponent();
		}

        private void CustomerVipForm_Load(object sender, System.EventArgs e)
        {
            // Years and attribute items must exist before the first count. Count28 reads the
            // checked years, and the customer chart needs a checked attribute item.
            BindYears();
            BindCountItems();

            // Runs with the designer defaults: customers, the top 20% and sales all start checked.
            Count28();            
        }

        /// <summary>
        /// Adds one checked year item per distinct order year, in ascending order. Clicking a year
        /// toggles its check, and the handler then recounts.
        /// </summary>
        private void BindYears()
        {
            BarCheckItem item;
            // Uses Access SQL, where DatePart('yyyy', ...) pulls the year out of OrderDate. That
            // integer year becomes both the caption and the Tag.
            string strSql = "SELECT DISTINCT DatePart('yyyy',OrderDate) FROM Sales_Order_List ORDER BY 1";
            OleDbDataReader reader = AppObjects.AccessDB.GetDataReader(strSql);
            while (reader.Read())
            {
                item = new BarCheckItem();
                item.Caption = reader[0].ToString() + "年";
                // The raw year value is kept in Tag and later joined unquoted into an IN list. The
                // caption only adds the year suffix.
                item.Tag = reader[0];
                // All years start checked, so the first view covers every year with orders.
                item.Checked = true;
                // All year items share one handler, which just reruns the full count with the new
                // set of checked years.
                item.ItemClick += new ItemClickEventHandler(YearItem_ItemClick);
                bsYear.AddItem(item);
            }
            reader.Close();
        }

        /// <summary>
        /// Appends the attribute choices after the two measure toggles: three fixed customer
        /// attributes first, then one item per enabled custom field. Every tag has the form
        /// "Field|Arg".
        /// </summary>
        private void BindCountItems()
        {
            BarCheckItem item;

            // 0 客户自身
            item = new BarCheckItem();
            // Only this item starts checked, giving the customer chart a valid attribute on first
            // load.
            item.Checked = true;
            item.Caption = "特征－类型";
            item.Tag = "Customer_Type|Type";
            item.ItemClick += new ItemClickEventHandler(item_ItemClick);
            bsCountItems.AddItem(item);

            item = new BarCheckItem();
            item.Caption = "特征－来源";
            item.Tag = "Customer_OriginType|OriginType";
            item.ItemClick += new ItemClickEventHandler(item_ItemClick);
            bsCountItems.AddItem(item);

            item = new BarCheckItem();
            item.Caption = "特征－区域";
            item.Tag = "Customer_AreaType|AreaType";
            item.ItemClick += new ItemClickEventHandler(item_ItemClick);
            bsCountItems.AddItem(item);

            // Only enabled Customer_List custom fields with Type 2 become chart attributes. Other
            // custom fields are not offered.
            string strSql = "Select * From System_CustomFields Where TableName='Customer_List' And Type=2 And Enabled=True";
            OleDbDataReader reader = AppObjects.AccessDB.GetDataReader(strSql);
            while (reader.Read())
            {
                item = new BarCheckItem();
                item.Caption = "特征－" + reader["Caption"].ToString();
                // Custom-field tags join the field's Name and Arg columns. CreateCustomerChart
                // later uses the Name prefix "CustomField" to tell these apart from the built-in
                // attributes.
                item.Tag = reader["Name"].ToString() + "|" + reader["Arg"].ToString();
                item.ItemClick += new ItemClickEventHandler(item_ItemClick);
                bsCountItems.AddItem(item);
            }
            reader.Close();

            // Index 2 is the first attribute item, because the designer puts chkData1 and chkData2
            // at indexes 0 and 1. The group line separates the attribute choices from the two data
            // toggles.
            bsCountItems.ItemLinks[2].BeginGroup = true;
        }

        /// <summary>
        /// Called after the clicked year item has toggled its own check. Grid, status and chart are
        /// all rebuilt for the new set of years.
        /// </summary>
        private void YearItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            Count28();
        }

        /// <summary>
        /// Setting Checked back to true keeps a second click on the active item from leaving no
        /// attribute selected. The tag and caption are stored before the other items are unchecked.
        /// </summary>
        private void item_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((BarCheckItem)e.Item).Checked = true;
            SelectedDataTag = e.Item.Tag.ToString();
            SelectedDataCaption = e.Item.Caption;

            // The loop starts at 2 so that the data toggles chkData1 and chkData2 are never
            // unchecked. Only one attribute item stays checked, and CreateCustomerChart reads the
            // first checked one.
            for (int i = 2; i < bsCountItems.ItemLinks.Count; i++)
            {
                BarCheckItem item = (BarCheckItem)bsCountItems.ItemLinks[i].Item;
                if (item != e.Item)
                    item.Checked = false;
            }

            // Only the chart depends on the attribute, so the grid and status text are left as
            // they are and Count28 is not rerun.
            CreateCustomerChart();
        }

        /// <summary>
        /// Builds the year filter, picks the measure column, sums the measure over all matching
        /// orders, and splits the distinct customers or products into top and tail counts. It then
        /// queries the chosen group into the grid table, writes the status text and builds the
        /// chart for the current mode.
        /// </summary>
        private void Count28()
        {
            string Conditions = "";
            string strYearList = "";
            string strYear = "";
            string strSql;
            int i;

            //100	 20 % 销售产品带来的利润	可以锁定主推产品
            //101	 80 % 客户占的总销售额	可以锁定重点客户

            //120	20	客户占的总销售产品	缩小产品线
            //121	80	销售产品占的总利润	减少不挣钱产品			

            for (i = 0; i < bsYear.ItemLinks.Count; i++)
            {
                // Year tags are joined with "," for the SQL IN list and captions with "、" for the
                // status text. For example, two checked years A and B give "A,B" and "A年、B年".
                BarCheckItem item = (BarCheckItem)bsYear.ItemLinks[i].Item;
                if (item.Checked)
                {
                    if (strYearList != "")
                    {
                        strYearList += ",";
                        strYear += "、";
                    }
                    strYearList += item.Tag;
                    strYear += item.Caption;
                }
            }

            // With no year checked, "1=1" keeps the WHERE clause valid and the status text reads
            // as all years.
            if (strYearList == "")
            {
                Conditions = "1=1";
                strYear = "全部";
            }
            else
            {
                Conditions = "DatePart('yyyy',OrderDate) In (" + strYearList + ")";
            }

            // Column names match the FieldName values of colId, colType, colName and colMoney, so
            // binding needs no mapping.
            DataTable dt = new DataTable();
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Type", typeof(int));
            dt.Columns.Add("Name");
            dt.Columns.Add("Money", typeof(decimal));

            // SalesPrice is used for the sales measure and SalesPrice2 for gross profit, matching
            // the chkData1 and chkData2 captions.
            string strField = chkData1.Checked ? "SalesPrice" : "SalesPrice2";

            strSql = "Select Sum({0}) From Sales_Order_List Where {1}";
            strSql = string.Format(strSql, strField, Conditions);
            // Total covers every order in the year range, not just the selected group. It is the
            // denominator of the share in the status text.
            decimal Total = Convert.ToDecimal(AppObjects.AccessDB.GetValue(strSql, 0));
            int topCount = 0, tailCount = 0;

            // Customer branch. The product branch below runs the same steps over
            // Sales_Order_Product_View.
            if (chkObject1.Checked)
            {
                // 客户分析
                int CountCustomers = Convert.ToInt32(AppObjects.AccessDB.GetValue("SELECT Count(CustomerId) From (Select DISTINCT CustomerId FROM Sales_Order_List Where " + Conditions + ")", 0));
                // Splits the distinct count into a top 20% and the remainder. For example, 10
                // customers give topCount 2 and tailCount 8, so the two views together cover every
                // customer once.
                topCount = Tools.Round(CountCustomers * 0.2);
                tailCount = CountCustomers - topCount;
                // With no customers in range both parts are 0. The long-tail query is kept at TOP
                // 1 rather than TOP 0.
                if (tailCount == 0) tailCount = 1;

                // The sum is aliased with the measure column's own name, so reader[strField] below
                // reads the grouped total whichever measure is active.
                strSql = "SELECT TOP {0} CustomerId, CustomerName, SUM({1}) AS {1} FROM Sales_Order_List_View Where {2} GROUP BY CustomerId, CustomerName ORDER BY Sum({1}) {3}";
                // The 80% view takes the lowest tailCount sums in ascending order, which is the
                // complement of the topCount taken in descending order.
                strSql = string.Format(strSql, chkPoint1.Checked ? topCount : tailCount, strField, Conditions, chkPoint1.Checked ? "Desc" : "ASC");
                // SubTotal adds up exactly the rows shown in the grid, so the status share
                // describes the listed group.
                decimal SubTotal = 0;
                OleDbDataReader reader = AppObjects.AccessDB.GetDataReader(strSql);
                while (reader.Read())
                {
                    SubTotal += Convert.ToDecimal(reader[strField]);

                    DataRow dr = dt.NewRow();
                    dr["Id"] = reader["CustomerId"];
                    // Type 1 and 2 map to the ddlType image items, so the grid shows a customer or
                    // a product icon.
                    dr["Type"] = 1;		// 客户
                    dr["Name"] = reader["CustomerName"];
                    dr["Money"] = reader[strField];
                    dt.Rows.Add(dr);
                }
                reader.Close();

                // Bound to the freshly built table, so the grid always shows only this run's rows.
                gridControl1.DataSource = dt;

                string shareText;
                // Decimal division by a zero Total would throw, so an empty range or a zero sum
                // shows "0%" instead.
                if (SubTotal == 0 || Total == 0)
                    shareText = "0%";
                else
                    shareText = (SubTotal / Total).ToString("p");

                // {1} appears twice so that the measure name (sales or gross profit) fills both
                // places in the sentence.
                lblStatus.Caption = string.Format("时间范围：{0}，总{1}：{2}，其中{3}%的{4}{1}为{5}，占总业绩的{6}。",
                                                  strYear,
                                                  chkData1.Checked ? "销售额" : "毛利润",
                                                  Total.ToString("c"),
                                                  chkPoint1.Checked ? "20" : "80",
                                                  "客户",
                                                  SubTotal.ToString("c"),
                                                  shareText);

                // The customer chart does not reuse dt. It reruns its own grouping query so that
                // it can split the same group by the checked attribute.
                CreateCustomerChart();
            }
            else
            {
                // 产品贡献率决算分布
                int CountProducts = Convert.ToInt32(AppObjects.AccessDB.GetValue("SELECT COUNT(ProductId) From (Select DISTINCT ProductId FROM Sales_Order_Product_View Where " + Conditions + ")", 0));
                topCount = Tools.Round(CountProducts * 0.2);
                tailCount = CountProducts - topCount;
                if (tailCount == 0) tailCount = 1;

                strSql = "SELECT TOP {0} ProductId, ProductName, SUM({1}) AS {1} FROM Sales_Order_Product_View Where {2} GROUP BY ProductId, ProductName ORDER BY Sum({1}) {3}";
                strSql = string.Format(strSql, chkPoint1.Checked ? topCount : tailCount, strField, Conditions, chkPoint1.Checked ? "Desc" : "ASC");
                decimal SubTotal = 0;
                OleDbDataReader reader = AppObjects.AccessDB.GetDataReader(strSql);
                while (reader.Read())
                {
                    SubTotal += Convert.ToDecimal(reader[strField]);

                    DataRow dr = dt.NewRow();
                    dr["Id"] = reader["ProductId"];
                    dr["Type"] = 2;		// 产品
                    dr["Name"] = reader["ProductName"];
                    dr["Money"] = reader[strField];
                    dt.Rows.Add(dr);
                }
                reader.Close();

                gridControl1.DataSource = dt;

                string shareText;
                if (SubTotal == 0 || Total == 0)
                    shareText = "0%";
                else
                    shareText = (SubTotal / Total).ToString("p");

                lblStatus.Caption = string.Format("时间范围：{0}，总{1}：{2}，其中{3}%的{4}{1}为{5}，占总业绩的{6}。",
                                                  strYear,
                                                  chkData1.Checked ? "销售额" : "毛利润",
                                                  Total.ToString("c"),
                                                  chkPoint1.Checked ? "20" : "80",
                                                  "产品",
                                                  SubTotal.ToString("c"),
                                                  shareText);

                // The product chart is built from the grid rows, so the chart and grid show the
                // same products and sums.
                CreateProductChart(dt);
            }
        }

        /// <summary>
        /// Finds the checked attribute and rebuilds the year filter and group subquery. For each
        /// attribute category, it then sums the measure for those group customers who fall in that
        /// category. The result is one chart row with one column per category, drawn and cached in
        /// chartData.
        /// </summary>
        private void CreateCustomerChart()
        {
            string arg = "";
            int i;
            BarCheckItem curItem;

            // Precondition: an attribute item is checked. The load default and item_ItemClick keep
            // exactly one checked, and switching to product mode only hides the items without
            // changing their checks.
            for (i = 2; i < bsCountItems.ItemLinks.Count; i++)
            {
                curItem = (BarCheckItem)bsCountItems.ItemLinks[i].Item;
                if (curItem.Checked)
                {
                    arg = curItem.Tag.ToString();
                    break;
                }
            }

            // Same measure choice as Count28, so the group ranking and the category sums use one
            // column.
            string strField = chkData1.Checked ? "SalesPrice" : "SalesPrice2";
            string strSql;
            string strWhere, strYears = "";

            // Same year scan as Count28, without the captions that only the status text needs.
            for (i = 0; i < bsYear.ItemLinks.Count; i++)
            {
                BarCheckItem item = (BarCheckItem)bsYear.ItemLinks[i].Item;
                if (item.Checked)
                {
                    if (strYears != "")
                    {
                        strYears += ",";
                    }
                    strYears += item.Tag;
                }
            }

            if (strYears == "")
            {
                strWhere = "";
            }
            else
            {
                // Unlike Conditions in Count28, this string carries its own " Where " and is empty
                // when no year is checked. That lets it be pasted straight after the table name in
                // the queries below.
                strWhere = " Where DatePart('yyyy',OrderDate) In (" + strYears + ")";
            }

            // This is recomputed here instead of reusing Count28's figures, because attribute
            // clicks call this method without calling Count28. The split must stay identical to
            // Count28's so the chart and grid describe the same group.
            int CountCustomers = Convert.ToInt32(AppObjects.AccessDB.GetValue("SELECT Count(CustomerId) From (Select DISTINCT CustomerId FROM Sales_Order_List" + strWhere + ")", 0));
            int topCount = Tools.Round(CountCustomers * 0.2);
            int tailCount = CountCustomers - topCount;
            if (tailCount == 0) tailCount = 1;

            // The subquery yields the ids of the selected customer group and is embedded into each
            // per-category filter below.
            string strSubSql = "(SELECT TOP {0} CustomerId FROM Sales_Order_List {1} GROUP BY CustomerId ORDER BY SUM({2}) {3})";
            string strField1;
            string arg1;

            if (chkPoint1.Checked)
            {
                strSubSql = string.Format(strSubSql, topCount, strWhere, strField, "DESC");
                // The title pairs the group label with the attribute caption, so it changes when
                // either the point mode or the attribute changes.
                chartTitle = "百分之二十的重点客户" + SelectedDataCaption;
            }
            else
            {
                strSubSql = string.Format(strSubSql, tailCount, strWhere, strField, "ASC");
                chartTitle = "百分之八十的长尾" + SelectedDataCaption;
            }

            // Tags are always "Field|Arg". For built-in attributes, Field names a table in
            // DataTypeSet and Arg names the Customer_List column holding its Id. For custom
            // fields, Field is the column and Arg is a comma-separated list of its option texts.
            string[] args = arg.Split('|');
            // The split yields one part before and one part after the '|', for example
            // "Customer_Type" and "Type" from the first fixed item.
            strField1 = args[0];
            arg1 = args[1];

            XmlDataTypeTable dtt;
            // Custom-field tags are recognised only by this name prefix. Any other tag must name a
            // table in AppObjects.DataTypeSet.
            if (strField1.StartsWith("CustomField"))
            {
                dtt = new XmlDataTypeTable();
                string[] ss = arg1.Split(',');

                for (i = 0; i < ss.Length; i++)
                {
                    XmlDataType xdt = new XmlDataType();
                    xdt.Name = ss[i];
                    // Custom-field options carry Id 0, which routes them to the text comparison on
                    // the column itself further down.
                    xdt.Id = 0;
                    dtt.DataTypes.Add(xdt);
                }
            }
            else
                dtt = AppObjects.DataTypeSet.Tables[strField1];

            // The previous table is released before rebuilding. The field keeps the latest data so
            // DrawChart() can redraw after an options change without re-querying.
            if (chartData != null)
            {
                chartData.Dispose();
                chartData = null;
            }

            // The chart table has one row, with one numeric column per category after the "Name"
            // column. Category names must be distinct, because DataColumnCollection.Add rejects a
            // repeated column name.
            chartData = new DataTable();
            chartData.Columns.Add("Name");

            for (i = 0; i < dtt.DataTypes.Count; i++)
            {
                chartData.Columns.Add(dtt.DataTypes[i].Name, typeof(double));
            }

            DataRow row = chartData.NewRow();
            // The single row has an empty argument, so each category column becomes its own value
            // on the chart.
            row[0] = "";

            for (i = 0; i < dtt.DataTypes.Count; i++)
            {
                XmlDataType dataType = dtt.DataTypes[i];
                string strWhere1;

                // A non-zero Id matches the Id column named by Arg. Id 0 matches the attribute
                // column against the quoted option text.
                if (dataType.Id != 0)
                {
                    // For example, the tag "Customer_Type|Type" and a category with Id 3 give
                    // "Type=3 And Id In ((SELECT TOP ...))". The double parentheses appear because
                    // strSubSql already carries its own.
                    strWhere1 = string.Format("{0}={1} And Id In ({2})", arg1, dataType.Id, strSubSql);
                }
                else
                {
                    strWhere1 = string.Format("{0}={1} And Id In ({2})", strField1, SqlHelper.SqlStr(dataType.Name), strSubSql);
                }

                // Matching customer ids are resolved first, and the sales for those ids are then
                // summed in a separate query.
                string strIdSql = "(" + SqlHelper.GetIdString("Select Id From Customer_List Where " + strWhere1) + ")";
                // The inner select applies the same year filter as the group subquery, so each
                // category sum counts only orders from the checked years.
                strSql = string.Format("Select Sum({0}) From (Select * From Sales_Order_List{2}) Where CustomerId In {1}", strField, strIdSql, strWhere);
                // The value goes into column i + 1, because column 0 is the "Name" argument
                // column.
                row[i + 1] = Convert.ToDecimal(AppObjects.AccessDB.GetValue(strSql, 0));
            }

            chartData.Rows.Add(row);

            DrawChart(chartData, chartTitle);
        }

        /// <summary>
        /// Turns the grid rows into a one-row chart table with one column per product, whose value
        /// is that product's Money. No further database query runs.
        /// </summary>
        private void CreateProductChart(DataTable dt)
        {
            if (chkPoint1.Checked)
                chartTitle = "百分之二十的重点产品";
            else
                chartTitle = "百分之八十的长尾产品";

            if (chartData != null)
            {
                chartData.Dispose();
                chartData = null;
            }

            chartData = new DataTable();
            chartData.Columns.Add("Name");

            // Each product in the grid becomes a chart column named after it. Two rows with the
            // same product name cannot both be added.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                chartData.Columns.Add(dt.Rows[i]["Name"].ToString(), typeof(double));
            }

            DataRow row = chartData.NewRow();
            row[0] = "";

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Copies the Money value from the grid table into the product's column of the
                // chart row.
                row[i + 1] = dt.Rows[i]["Money"];
            }

            chartData.Rows.Add(row);

            DrawChart(chartData, chartTitle);
        }

        /// <summary>
        /// Redraws the cached table and title with the current settings. Used after the options
        /// dialog returns OK.
        /// </summary>
        private void DrawChart()
        {
            DrawChart(chartData, chartTitle);
        }

        private void DrawChart(DataTable chartData, string titleText)
        {
            // All display settings come from the form's fields, so every builder and the options
            // redraw share one look.
            Tools.DrawChart(chartControl1, chartData, ChartViewType, ChartPaletteName, titleText, ShowLabel, ShowLegend, AsPercent);
            if (!ShowTitle)
                chartControl1.Titles.Clear();
        }

        private void btnChartOption_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The dialog is created once and reused. It is loaded with the current settings each
            // time, and its values are applied only on OK.
            if (chartTypeForm == null)
                chartTypeForm = new ChartTypeForm();

            // The dialog is loaded from the current fields before showing, so a cancel leaves them
            // unchanged.
            chartTypeForm.ChartViewType = ChartViewType;
            chartTypeForm.ChartPaletteName = ChartPaletteName;
            chartTypeForm.ShowLabel = ShowLabel;
            chartTypeForm.ShowLegend = ShowLegend;
            chartTypeForm.ShowTitle = ShowTitle;
            chartTypeForm.AsPercent = AsPercent;

            if (chartTypeForm.ShowDialog() == DialogResult.OK)
            {
                ChartViewType = chartTypeForm.ChartViewType;
                ChartPaletteName = chartTypeForm.ChartPaletteName;
                ShowLabel = chartTypeForm.ShowLabel;
                ShowLegend = chartTypeForm.ShowLegend;
                ShowTitle = chartTypeForm.ShowTitle;
                AsPercent = chartTypeForm.AsPercent;

                // This redraws the cached chart data with the new settings and does not query
                // again.
                DrawChart();
            }
        }

        /// <summary>
        /// Customer mode shows the attribute items again, renames the grid's Name column and
        /// recounts.
        /// </summary>
        private void chkObject1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Both states are set explicitly so the pair behaves as a radio choice whatever the
            // click toggled.
            chkObject1.Checked = true;
            chkObject2.Checked = false;

            // Attribute items apply only to the customer chart, so they are shown here and hidden
            // in product mode.
            for (int i = 2; i < bsCountItems.ItemLinks.Count; i++)
            {
                bsCountItems.ItemLinks[i].Visible = true;
            }

            // The grid Name caption follows the mode, because the same column holds customer names
            // or product names.
            gridView1.Columns["Name"].Caption = "客户名称";
            Count28();
        }

        /// <summary>
        /// Product mode hides the attribute items, because CreateProductChart does not split by
        /// attribute.
        /// </summary>
        private void chkObject2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            chkObject1.Checked = false;
            chkObject2.Checked = true;
            for (int i = 2; i < bsCountItems.ItemLinks.Count; i++)
            {
                bsCountItems.ItemLinks[i].Visible = false;
            }

            gridView1.Columns["Name"].Caption = "产品名称";
            Count28();
        }

        /// <summary>
        /// chkPoint1 and chkPoint2 are forced into opposite states and then trigger a full recount.
        /// The chkData pair below works the same way.
        /// </summary>
        private void chkPoint1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            chkPoint1.Checked = true;
            chkPoint2.Checked = false;

            Count28();
        }

        private void chkPoint2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            chkPoint1.Checked = false;
            chkPoint2.Checked = true;

            Count28();
        }

        private void chkData1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            chkData1.Checked = true;
            chkData2.Checked = false;

            // The Money caption follows the measure. Count28 also uses chkData1 to pick the column
            // and the status wording.
            gridView1.Columns["Money"].Caption = "销售额";
            Count28();
        }

        private void chkData2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            chkData1.Checked = false;
            chkData2.Checked = true;

            gridView1.Columns["Money"].Caption = "毛利润";
            Count28();
        }

        private void gridView1_DoubleClick(object sender, System.EventArgs e)
        {
            // Reads the focused row's Id. An Id of 0 is treated as no row selected.
            int id = Tools.GetSelectedId(gridView1);
            // An id of 0 is treated as no row selected.
            if (id == 0) return;

            // The object mode decides which detail form to open, because grid Ids are customer ids
            // in one mode and product ids in the other.
            if (chkObject1.Checked)
            {
                CustomerInfoForm fInfo = new CustomerInfoForm();
                fInfo.Id = id;
                fInfo.ShowDialog();
                // A form shown with ShowDialog is not disposed when it closes, so each detail form
                // is disposed here once it returns.
                fInfo.Dispose();
            }
            else
            {
                Sales.SalesProductInfoForm fInfo = new Sales.SalesProductInfoForm();
                fInfo.Id = id;
                fInfo.ShowDialog();
                fInfo.Dispose();
            }            
        }

        private void btnPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Tools.BeforeWork and Tools.AfterWork wrap the print preview.
            Tools.BeforeWork();
            // The preview opens only when the chart reports that printing is available.
            if (chartControl1.IsPrintingAvailable)
                chartControl1.ShowPrintPreview();
            Tools.AfterWork();
        }

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed components are released, and only when disposing is true. Base disposal
            // runs in both cases.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerVipForm));
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.chkObject1 = new DevExpress.XtraBars.BarCheckItem();
            this.chkObject2 = new DevExpress.XtraBars.BarCheckItem();
            this.chkPoint1 = new DevExpress.XtraBars.BarCheckItem();
            this.chkPoint2 = new DevExpress.XtraBars.BarCheckItem();
            this.bsYear = new DevExpress.XtraBars.BarSubItem();
            this.btnChartOption = new DevExpress.XtraBars.BarButtonItem();
            this.bsCountItems = new DevExpress.XtraBars.BarSubItem();
            this.chkData1 = new DevExpress.XtraBars.BarCheckItem();
            this.chkData2 = new DevExpress.XtraBars.BarCheckItem();
            this.btnPrint = new DevExpress.XtraBars.BarButtonItem();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.lblStatus = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.SmallImages = new DevExpress.Utils.ImageCollection(this.components);
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.repositoryItemImageEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.repositoryItemPictureEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ddlType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMoney = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.chartControl1 = new DevExpress.XtraCharts.ChartControl();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmallImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Images = this.SmallImages;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.chkObject1,
            this.chkObject2,
            this.bsYear,
            this.chkPoint1,
            this.chkPoint2,
            this.btnChartOption,
            this.bsCountItems,
            this.chkData1,
            this.chkData2,
            this.lblStatus,
            this.btnPrint});
            this.barManager1.MaxItemId = 16;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPictureEdit1,
            this.repositoryItemImageEdit1,
            this.repositoryItemPictureEdit2,
            this.repositoryItemCheckEdit1});
            this.barManager1.ShowFullMenus = true;
            this.barManager1.StatusBar = this.bar2;
            // 
            // bar1
            // 
            this.bar1.BarName = "Menu";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.FloatLocation = new System.Drawing.Point(400, 130);
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.chkObject1),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkObject2),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkPoint1, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkPoint2),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsYear, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnChartOption, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsCountItems),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPrint)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "菜单栏";
            // 
            // chkObject1
            // 
            this.chkObject1.Caption = "分析客户";
            this.chkObject1.Checked = true;
            this.chkObject1.Id = 0;
            this.chkObject1.ImageIndex = 0;
            this.chkObject1.Name = "chkObject1";
            this.chkObject1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.chkObject1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.chkObject1_ItemClick);
            // 
            // chkObject2
            // 
            this.chkObject2.Caption = "分析产品";
            this.chkObject2.Id = 1;
            this.chkObject2.ImageIndex = 1;
            this.chkObject2.Name = "chkObject2";
            this.chkObject2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.chkObject2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.chkObject2_ItemClick);
            // 
            // chkPoint1
            // 
            this.chkPoint1.Caption = "分析20%重点";
            this.chkPoint1.Checked = true;
            this.chkPoint1.Id = 3;
            this.chkPoint1.ImageIndex = 5;
            this.chkPoint1.Name = "chkPoint1";
            this.chkPoint1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.chkPoint1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.chkPoint1_ItemClick);
            // 
            // chkPoint2
            // 
            this.chkPoint2.Caption = "分析80%长尾";
            this.chkPoint2.Id = 4;
            this.chkPoint2.ImageIndex = 5;
            this.chkPoint2.Name = "chkPoint2";
            this.chkPoint2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.chkPoint2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.chkPoint2_ItemClick);
            // 
            // bsYear
            // 
            this.bsYear.Caption = "选择年度";
            this.bsYear.Id = 2;
            this.bsYear.ImageIndex = 4;
            this.bsYear.Name = "bsYear";
            this.bsYear.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // btnChartOption
            // 
            this.btnChartOption.Caption = "图表选项";
            this.btnChartOption.Id = 6;
            this.btnChartOption.ImageIndex = 2;
            this.btnChartOption.Name = "btnChartOption";
            this.btnChartOption.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnChartOption.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnChartOption_ItemClick);
            // 
            // bsCountItems
            // 
            this.bsCountItems.Caption = "图表数据类型";
            this.bsCountItems.Id = 7;
            this.bsCountItems.ImageIndex = 3;
            this.bsCountItems.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.chkData1),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkData2)});
            this.bsCountItems.Name = "bsCountItems";
            this.bsCountItems.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // chkData1
            // 
            this.chkData1.Caption = "数据－销售额";
            this.chkData1.Checked = true;
            this.chkData1.Id = 8;
            this.chkData1.Name = "chkData1";
            this.chkData1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.chkData1_ItemClick);
            // 
            // chkData2
            // 
            this.chkData2.Caption = "数据－毛利润";
            this.chkData2.Id = 9;
            this.chkData2.Name = "chkData2";
            this.chkData2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.chkData2_ItemClick);
            // 
            // btnPrint
            // 
            this.btnPrint.Caption = "打印图表";
            this.btnPrint.Id = 15;
            this.btnPrint.ImageIndex = 6;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPrint_ItemClick);
            // 
            // bar2
            // 
            this.bar2.BarName = "StatusBar";
            this.bar2.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.lblStatus)});
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "StatusBar";
            // 
            // lblStatus
            // 
            this.lblStatus.Caption = "状态栏";
            this.lblStatus.Id = 10;
            this.lblStatus.ImageIndex = 2;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.lblStatus.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // SmallImages
            // 
            this.SmallImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("SmallImages.ImageStream")));
            // 
            // repositoryItemPictureEdit1
            // 
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            this.repositoryItemPictureEdit1.ShowMenu = false;
            // 
            // repositoryItemImageEdit1
            // 
            this.repositoryItemImageEdit1.AutoHeight = false;
            this.repositoryItemImageEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageEdit1.Name = "repositoryItemImageEdit1";
            // 
            // repositoryItemPictureEdit2
            // 
            this.repositoryItemPictureEdit2.Name = "repositoryItemPictureEdit2";
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.gridControl1.Location = new System.Drawing.Point(0, 26);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.MenuManager = this.barManager1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ddlType});
            this.gridControl1.Size = new System.Drawing.Size(266, 425);
            this.gridControl1.TabIndex = 1;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1,
            this.gridView2});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colId,
            this.colType,
            this.colName,
            this.colMoney});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsFilter.AllowFilterEditor = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
            // 
            // colId
            // 
            this.colId.Caption = "Id";
            this.colId.FieldName = "Id";
            this.colId.Name = "colId";
            // 
            // colType
            // 
            this.colType.Caption = " ";
            this.colType.ColumnEdit = this.ddlType;
            this.colType.FieldName = "Type";
            this.colType.Name = "colType";
            this.colType.OptionsColumn.AllowSize = false;
            this.colType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colType.OptionsColumn.FixedWidth = true;
            this.colType.Visible = true;
            this.colType.VisibleIndex = 0;
            this.colType.Width = 22;
            // 
            // ddlType
            // 
            this.ddlType.AutoHeight = false;
            this.ddlType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ddlType.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", 1, 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", 2, 1)});
            this.ddlType.Name = "ddlType";
            this.ddlType.SmallImages = this.SmallImages;
            // 
            // colName
            // 
            this.colName.Caption = "客户名称";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 1;
            this.colName.Width = 100;
            // 
            // colMoney
            // 
            this.colMoney.AppearanceHeader.Options.UseTextOptions = true;
            this.colMoney.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colMoney.Caption = "销售额";
            this.colMoney.FieldName = "Money";
            this.colMoney.Name = "colMoney";
            this.colMoney.Visible = true;
            this.colMoney.VisibleIndex = 2;
            this.colMoney.Width = 123;
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.gridControl1;
            this.gridView2.Name = "gridView2";
            // 
            // chartControl1
            // 
            this.chartControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartControl1.Location = new System.Drawing.Point(272, 26);
            this.chartControl1.Name = "chartControl1";
            this.chartControl1.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            sideBySideBarSeriesLabel1.LineVisible = true;
            this.chartControl1.SeriesTemplate.Label = sideBySideBarSeriesLabel1;
            this.chartControl1.Size = new System.Drawing.Size(564, 425);
            this.chartControl1.TabIndex = 10;
            // 
            // splitterControl1
            // 
            this.splitterControl1.Location = new System.Drawing.Point(266, 26);
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(6, 425);
            this.splitterControl1.TabIndex = 2;
            this.splitterControl1.TabStop = false;
            // 
            // CustomerVipForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(836, 478);
            this.Controls.Add(this.chartControl1);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "CustomerVipForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "二八定律";
            this.Load += new System.EventHandler(this.CustomerVipForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmallImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
	}
}
