/*
 * Lists customers from Customer_List_View in a DevExpress grid and runs add, clone, edit, delete,
 * import, export, messaging and layout actions over that list. BindGrid is the one path that
 * builds the list query: it takes a caller's base filter, adds clauses from the order-status and
 * memo-day check items, passes the result through GetSqlQuery and binds the returned DataTable to
 * the grid. The add, edit and new-order dialogs patch a single row of that bound table by fetching
 * one Id with the same view query, while deletes and filter changes reload the whole list. Saved
 * grid layouts are XML files tracked in System_GridLayout under type 1. On load, the custom-field
 * columns are created before any saved layout is restored. The exports and the mail and message
 * actions read values from the grid view's rows.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.IO;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid.Views.Layout;
using BraraTia.Controls;
using BraraTia.Utils;
using BraraTia.zkCRM.Sales;
using BraraTia.zkCRM.Utils;

namespace BraraTia.zkCRM.Customer
{
	/// <summary>
	/// CustomerListForm 的摘要说明。
	/// </summary>
	public class CustomerListForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Container that owns the bar manager, image collection, context menu and tooltip
		/// controller. Dispose releases it when the form is disposed.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Base filter last passed to BindGrid, kept without the filter-menu clauses.
        /// </summary>
        private string m_LastFilter = "";
        #region UI控件
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraBars.BarButtonItem btnAdd;
        private DevExpress.XtraBars.BarButtonItem btnEdit;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.BarButtonItem btnRefresh;
        private DevExpress.XtraBars.BarButtonItem btnPrint;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn Tel;
        private DevExpress.XtraGrid.Columns.GridColumn OriginTypeName;
        private DevExpress.XtraGrid.Columns.GridColumn AreaTypeName;
        private DevExpress.XtraGrid.Columns.GridColumn TypeName;
        private DevExpress.XtraGrid.Columns.GridColumn Mobile;
        private DevExpress.XtraBars.BarButtonItem btnCustomColumns;
        private DevExpress.XtraBars.BarSubItem bsGridLayout;
        private DevExpress.XtraBars.BarButtonItem btnSaveGridLayout;
        private DevExpress.XtraGrid.Columns.GridColumn Fax;
        private DevExpress.XtraGrid.Columns.GridColumn Web;
        private DevExpress.XtraGrid.Columns.GridColumn CreateDate;
        private DevExpress.XtraGrid.Columns.GridColumn Email;
        private DevExpress.XtraGrid.Columns.GridColumn colID;
        private DevExpress.Utils.ImageCollection SmallImages;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripSeparator mnuSplit;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuDelete;
        private System.Windows.Forms.ToolStripMenuItem mnuOrder;
        private DevExpress.XtraBars.BarButtonItem btnExportToExcel;
        private DevExpress.XtraBars.BarButtonItem btnExportMailCard;
        private DevExpress.XtraBars.BarButtonItem btnImport;
        private DevExpress.XtraBars.BarButtonItem btnExportMailList;
        private DevExpress.XtraBars.BarButtonItem btnExportMobileList;
        /// <summary>
        /// Filter submenu. It holds the three order-status check items and the memo-day check item,
        /// and each of them rebinds the grid when it changes.
        /// </summary>
        private DevExpress.XtraBars.BarSubItem bsFilters;
        private DevExpress.XtraBars.BarSubItem bsExport;
        /// <summary>
        /// Shows the short hints after a layout is saved and when a delete is refused.
        /// InitializeComponent sets its AutoPopDelay to 3000, so each hint closes by itself.
        /// </summary>
        private DevExpress.Utils.ToolTipController ttc;
        /// <summary>
        /// "All customers" check item. BindGrid reads it together with chkFlag2 and chkFlag3 to
        /// decide whether to add an order clause.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem chkFlag1;
        private DevExpress.XtraBars.BarCheckItem chkFlag2;
        private DevExpress.XtraBars.BarCheckItem chkFlag3;
        private DevExpress.XtraGrid.Columns.GridColumn PostalCode;
        private DevExpress.XtraGrid.Columns.GridColumn Address;
        private DevExpress.XtraGrid.Columns.GridColumn Alpha;
        private DevExpress.XtraGrid.Columns.GridColumn colTotalSalesPrice;
        private DevExpress.XtraGrid.Columns.GridColumn colTotalSalesPrice2;
        private DevExpress.XtraGrid.Columns.GridColumn colLastOrderDate;
        /// <summary>
        /// Submenu that BizHelper fills with one check item per saved layout. Each item's Tag holds
        /// the path of its layout XML file, and every item uses item_ItemClick as its click
        /// handler.
        /// </summary>
        private DevExpress.XtraBars.BarSubItem bsLayoutItems;
        private DevExpress.XtraGrid.Columns.GridColumn colRank;
        /// <summary>
        /// When checked, the list is limited to customers with a memo day within the next seven
        /// days. This applies on top of the order-status filter.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem chkMemoDay;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuSM;
        private System.Windows.Forms.ToolStripMenuItem mnuMail;
        private System.Windows.Forms.ToolStripMenuItem mnuClone;
        private DevExpress.XtraGrid.Columns.GridColumn colNumber;
        private System.Windows.Forms.ToolStripMenuItem mnuScheduler;
        private DevExpress.XtraBars.BarButtonItem btnAction;
        #endregion
        #region LastFilter
        /// <summary>
        /// Read-only access to the stored base filter, so the reload after a delete reuses it
        /// without the flag clauses.
        /// </summary>
        private string LastFilter
        {
            get { return m_LastFilter; }
        }
        #endregion
        #region GetSqlQuery
        /// <summary>
        /// The filter is appended after WHERE exactly as given. A null or empty filter selects the
        /// whole view.
        /// </summary>
        private string GetSqlQuery(string filter)
        {
            // Every list and single-row query reads this view. Custom-field columns added by
            // InitGrid bind to this view's columns by name.
            string sql = "SELECT * From Customer_List_View";
            if (!String.IsNullOrEmpty(filter))
            {
                // For example, GetSqlQuery("Id=5") returns "SELECT * From Customer_List_View Where
                // Id=5".
                sql += " Where " + filter;
            }
            return sql;
        }
        #endregion

        #region 构造器
        /// <summary>
        /// Only the controls are built here. Columns, layout and data are loaded in the Load
        /// handler.
        /// </summary>
        public CustomerListForm()
		{
			// Windows 窗体设计器支持所必需的
			InitializeComponent();
		}
        #endregion

        #region CustomerListForm_Load
        private void CustomerListForm_Load(object sender, System.EventArgs e)
        {
            // Starting with "all customers" checked means the first BindGrid adds no order clause.
            chkFlag1.Checked = true;
            InitGrid();
            // InitGrid runs first so the custom-field columns exist when the saved layout is
            // applied. The layout is restored only if its file is on disk.
            string layoutFile = BizHelper.LoadLayout(1, bsLayoutItems, new DevExpress.XtraBars.ItemClickEventHandler(item_ItemClick));
            if (File.Exists(layoutFile))
            {
                gridView1.RestoreLayoutFromXml(layoutFile);
            }
            // An empty base filter, so the first list depends only on the check items.
            BindGrid("");
        }
        #endregion
        #region item_ItemClick
        /// <summary>
        /// Shared click handler for every layout item in bsLayoutItems, both the items added on
        /// load and the items added after a save. Every link in that submenu must be a BarCheckItem
        /// for the casts here to succeed.
        /// </summary>
        private void item_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Layout items behave as a radio group: all are unchecked before the clicked one is
            // checked.
            for (int i = 0; i < bsLayoutItems.ItemLinks.Count; i++)
            {
                ((DevExpress.XtraBars.BarCheckItem)(bsLayoutItems.ItemLinks[i].Item)).Checked = false;
            }
            DevExpress.XtraBars.BarCheckItem item = (DevExpress.XtraBars.BarCheckItem)e.Item;
            item.Checked = true;
            string tag = item.Tag.ToString();
            // FileInfo serves both to test whether the file exists and to supply the bare file
            // name that is matched against the LayoutFile column.
            FileInfo fi = new FileInfo(tag);
            if (fi.Exists)
            {
                // Type 1 marks this grid's layouts. Selected is cleared for all of them before it
                // is set on the chosen one, so at most one stays selected. The table stores only
                // the file name, while Tag holds the full path.
                AppObjects.AccessDB.ExecuteNoQuery("Update System_GridLayout Set Selected=False Where Type=1");
                AppObjects.AccessDB.ExecuteNoQuery("Update System_GridLayout Set Selected=True Where Type=1 And LayoutFile=" + SqlHelper.SqlStr(fi.Name));
                gridView1.RestoreLayoutFromXml(tag);
            }
            else
            {
                // The layout file no longer exists, so its stored record and its menu entry are
                // both removed.
                AppObjects.AccessDB.ExecuteNoQuery("Delete From System_GridLayout Where LayoutFile=" + SqlHelper.SqlStr(fi.Name));
                // Removing the link takes the stale entry out of the menu for the rest of this
                // session.
                bsLayoutItems.RemoveLink(e.Link);
            }
        }
        #endregion
        #region btnSaveGridLayout_ItemClick
        /// <summary>
        /// The user names the new layout first. If the name dialog is cancelled, nothing is
        /// registered or written.
        /// </summary>
        private void btnSaveGridLayout_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            NameForm dlg = new NameForm();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // SaveLayout registers the name and returns the target path. The grid layout is
                // written to that path afterwards.
                string layoutFile = BizHelper.SaveLayout(1, dlg.Value, bsLayoutItems, new DevExpress.XtraBars.ItemClickEventHandler(item_ItemClick));
                gridView1.SaveLayoutToXml(layoutFile);
                // Confirms the save with a hint over the grid.
                DevExpress.Utils.ToolTipControllerShowEventArgs args = Tools.CreateShowArgs(ttc, "表格和栏目布局已保存");
                ttc.ShowHint(args, gridControl1);
            }
        }
        #endregion

        #region InitGrid
        /// <summary>
        /// Adds one grid column for each enabled custom field defined for Customer_List in
        /// System_CustomFields. The field's Name serves as both the column name and the bound field
        /// name, so it has to match a column of Customer_List_View for the grid to show values.
        /// </summary>
        private void InitGrid()
        {
            OleDbDataReader odr = AppObjects.AccessDB.GetDataReader("Select * From System_CustomFields Where TableName='Customer_List' And Enabled=True");
            while (odr.Read())
            {
                DevExpress.XtraGrid.Columns.GridColumn column = new DevExpress.XtraGrid.Columns.GridColumn();
                // Caption is the header text, which also appears in the customization form.
                column.Caption = odr["Caption"].ToString();
                column.Name = odr["Name"].ToString();
                column.FieldName = odr["Name"].ToString();
                column.Visible = false;
                column.OptionsColumn.ShowInCustomizationForm = true;
                // Columns already present are skipped, so running InitGrid again from the column
                // customizer adds only newly enabled fields. New fields start hidden and can be
                // shown from the customization form.
                if (gridView1.Columns.ColumnByName(column.Name) == null)
                {
                    gridView1.Columns.Add(column);
                }
            }
            // The reader is closed only after the loop has finished.
            odr.Close();
        }
        #endregion
        #region BindGrid
        /// <summary>
        /// Builds the final WHERE clause and replaces the grid's DataSource with a new table, which
        /// also drops any rows patched in by add, edit or new order. For example, an empty filter
        /// with chkFlag2 and chkMemoDay checked produces "Id In (Select CustomerId From
        /// Sales_Order_List) And Id In (Select CustomerId From Customer_MemoDay Where (...))".
        /// </summary>
        private void BindGrid(string filter)
        {
            // Only the caller's base filter is stored, before the order and memo-day clauses are
            // added. Rebinding with LastFilter therefore applies the current check states again
            // and never doubles the clauses.
            m_LastFilter = filter;
            // When "all customers" is checked, no order clause is added. Otherwise chkFlag2 takes
            // precedence over chkFlag3. If none of the three is checked, all customers are shown.
            if (!chkFlag1.Checked)
            {
                if (chkFlag2.Checked)
                {
                    // " And " is added only when a clause already precedes this one, so an empty
                    // base filter never leaves a leading And.
                    if (filter != "")
                    {
                        filter += " And ";
                    }
                    filter += "Id In (Select CustomerId From Sales_Order_List)";
                }
                else if (chkFlag3.Checked)
                {
                    if (filter != "")
                    {
                        filter += " And ";
                    }
                    filter += "Id Not In (Select CustomerId From Sales_Order_List)";
                }
            }

            // The memo-day clause is added whatever the order flags are, and it combines with them
            // through And.
            if (chkMemoDay.Checked)
            {
                if (filter != "")
                {
                    filter += " And ";
                }
                StringBuilder sb = new StringBuilder();
                // d1 is today and d2 is today plus 7 days, both formatted as yyyy-MM-dd. Between
                // includes both ends, so the window spans eight calendar days.
                DateTime d1 = DateTime.Now;
                DateTime d2 = DateTime.Now.AddDays(+7);
                // A subquery over Customer_MemoDay, so a customer matches when any one of its memo
                // days falls in the window.
                sb.Append("Id In (Select CustomerId From Customer_MemoDay Where (");
                // Rows with a null MemoDate take the 1<>1 branch, so they never match.
                sb.Append("IIf(MemoDate Is Not Null,");
                // MemoDate is moved into the year of today and into the year of today + 7, and
                // each result is tested against the 7-day window. Testing both years catches dates
                // near the turn of the year. For example, if today is 28 December, a memo day of 2
                // January misses in the current year but falls in the window when moved into next
                // year.
                sb.AppendFormat("dateadd('yyyy',datediff('yyyy',MemoDate,'{0}'),MemoDate) Between #{0}# And #{1}# Or dateadd('yyyy',datediff('yyyy',MemoDate,'{1}'),MemoDate) Between #{0}# And #{1}#", d1.ToString("yyyy-MM-dd"), d2.ToString("yyyy-MM-dd"));
                sb.Append(",1<>1)");
                // Closes the Where parenthesis and the In subquery opened above.
                sb.Append("))");
                filter += sb.ToString();
            }
            // The combined filter goes into GetSqlQuery verbatim after WHERE.
            string sql = this.GetSqlQuery(filter);
            DataTable dt = AppObjects.AccessDB.GetDataTable("Customer_List", sql);
            // The grid shows the new table; add, edit and new order later cast DataSource back to
            // DataTable.
            gridControl1.DataSource = dt;
            // SetButtons reads the row count, so it must run after the new table is bound.
            SetButtons();
        }
        #endregion
        #region SetButtons
        /// <summary>
        /// Runs after every bind and after a row is appended. Editing a row does not change the row
        /// count, so the edit path does not call it. Add and clone are not affected by it.
        /// </summary>
        private void SetButtons()
        {
            // Edit, delete and order actions depend on at least one row being listed.
            bool enabled = gridView1.RowCount > 0;
            btnDelete.Enabled = enabled;
            btnEdit.Enabled = enabled;
            mnuOrder.Enabled = enabled;
            mnuDelete.Enabled = enabled;
            mnuEdit.Enabled = enabled;

        }
        #endregion

        #region btnAdd_ItemClick
        /// <summary>
        /// A clone id of zero opens the customer editor blank.
        /// </summary>
        private void btnAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            NewCustomer(0);
        }
        #endregion
        #region mnuClone_Click
        private void mnuClone_Click(object sender, EventArgs e)
        {
            // A zero id means there is no selected customer to act on.
            int id = Tools.GetSelectedId(gridView1);
            if (id == 0)
            {
                return;
            }
            this.NewCustomer(id);
        }
        #endregion
        #region NewCustomer
        /// <summary>
        /// Opens the customer editor for a new record, prefilled from cloneId when it is non-zero.
        /// After OK, the new row is fetched and appended to the grid instead of reloading the whole
        /// list.
        /// </summary>
        private void NewCustomer(int cloneId)
        {
            CustomerInfoForm dlg = new CustomerInfoForm();
            dlg.Id = 0;
            dlg.CloneId = cloneId;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The grid's DataSource is the DataTable that BindGrid assigned, which is what
                // makes this cast valid.
                DataTable dt = (DataTable)gridControl1.DataSource;
                DataRow row = dt.NewRow();
                // The customer just saved is taken to be the one with the highest Id.
                int id = (int)AppObjects.AccessDB.GetMaxValue("Customer_List", "Id");
                // FetchRow fills the new DataRow from the view query for that Id, so the row has
                // the same view columns as the rest of the table.
                SqlRecord record = new SqlRecord("Customer_List", id);
                string query = this.GetSqlQuery("Id=" + id);
                record.FetchRow(row, query);
                // The appended row shows even if it does not meet the current filter flags, and it
                // stays until the next reload.
                dt.Rows.Add(row);
                gridView1.RefreshData();
                this.SetButtons();
            }
            // The dialog is disposed whether or not it returned OK.
            dlg.Dispose();
        }
        #endregion

        #region btnCustomColumns_ItemClick
        /// <summary>
        /// The custom-field columns are refreshed first, so fields enabled since the form loaded
        /// appear in the customization window.
        /// </summary>
        private void btnCustomColumns_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            InitGrid();
            // Opens the grid's column customization window. Only columns with
            // ShowInCustomizationForm set appear there, so colID never does.
            gridView1.ColumnsCustomization();
        }
        #endregion

        #region gridControl1_MouseDoubleClick
        private void gridControl1_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Double-click goes through the edit button, so the same selection checks apply.
            btnEdit.PerformClick();
        }
        #endregion
        #region btnEdit_ItemClick
        private void btnEdit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            int id = Tools.GetSelectedId(gridView1);
            if (id == 0)
            {
                return;
            }
            CustomerInfoForm dlg=new CustomerInfoForm();
            dlg.Id=id;
			if (dlg.ShowDialog()==DialogResult.OK)
			{
                DataTable dt = (DataTable)gridControl1.DataSource;
                // The edited customer is updated in place in the bound table. Its Id must be
                // present in the current list.
                DataRow row = dt.Select("ID=" + id)[0];
				// The record targets this Id, and FetchRow overwrites the existing row's values
				// with the view's current data.
				SqlRecord record=new SqlRecord("Customer_List",id);
                string query = this.GetSqlQuery("Id=" + id);
                record.FetchRow(row, query);
				// Redraws the grid so the updated values show without reloading the list.
				gridView1.RefreshData();
			}
            dlg.Dispose();
        }
        #endregion
        #region btnDelete_ItemClick
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
			// Does nothing when no row is selected or the list is empty.
			if (gridView1.SelectedRowsCount==0 || gridView1.RowCount==0)
			{
				return;
			}
			if (Tools.ShowConfirm("确定删除所选客户？"))
			{
				// Row handles of every selected row, which may include group rows when the grid is
				// grouped.
				int[] rows=gridView1.GetSelectedRows();
                // A single record is reused for every deletion, and ChangeId points it at each
                // customer in turn.
                SqlRecord record = new SqlRecord("Customer_List", 0);
				for(int i=0;i<rows.Length;i++)
				{
					// Group rows carry no Id and are skipped.
					if (!gridView1.IsGroupRow(rows[i]))
					{
						int id=(int)gridView1.GetRowCellValue(rows[i],"Id");
                        // A customer with order lines is never deleted. Deletion stops at the
                        // first such customer; customers removed before it stay removed and
                        // leave the list when it is reloaded below.
                        if (AppObjects.AccessDB.Count("Sales_Order_Product_View", "CustomerId=" + id) > 0)
                        {
                            // Tells the user why this customer was kept, using the hint controller
                            // over the grid.
                            DevExpress.Utils.ToolTipControllerShowEventArgs args = Tools.CreateShowArgs(ttc, "该客户看来是您的正式客户，且有购买记录，因此无法删除。");
                            ttc.ShowHint(args, gridControl1);
                            break;
                        }
						record.ChangeId(id);
						record.Delete();
					}
				}
                // Reloading with the stored base filter keeps the current filter-menu choices.
                this.BindGrid(this.LastFilter);
			}
        }
        #endregion
        #region gridControl1_KeyDown
        private void gridControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
			// The Delete key acts only while the delete button is enabled, that is, while rows are
			// listed.
			if (e.KeyCode==Keys.Delete && btnDelete.Enabled)
			{
                this.btnDelete.PerformClick();
			}        
        }
        #endregion
        #region btnRefresh_ItemClick
        private void btnRefresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Refresh clears the base filter, but the filter-menu check states still apply.
            this.BindGrid("");
        }
        #endregion
        #region btnPrint_ItemClick
        /// <summary>
        /// BeforeWork and AfterWork bracket the preview. When printing is not available, no preview
        /// is shown and nothing else reports it.
        /// </summary>
        private void btnPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Tools.BeforeWork();
            if (PrintHelper.IsPrintingAvailable)
            {
                PrintHelper.ShowPreview(gridControl1);
            }
            Tools.AfterWork();
        }
        #endregion
        #region btnExportToExcel_ItemClick
        private void btnExportToExcel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Excel文件|*.xls";
            dlg.Title = "将当前列出的客户导出为Excel文件";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Exports from the grid view, so the file reflects the view and not the DataTable
                // behind it.
                gridView1.ExportToXls(dlg.FileName);
                if (Tools.ShowConfirm("是否要打开刚刚导出的Excel文件？"))
                {
                    // The "Open" verb starts the file's associated program, and show command 1
                    // opens it in a normal window.
                    Api.ShellExecute(this.Handle, "Open", dlg.FileName, null, null, 1);
                }
            }
            // The dialog is disposed even when the user cancels.
            dlg.Dispose();
        }
        #endregion
        #region CustomerListForm_FormClosed
        private void CustomerListForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // The form is disposed as soon as it closes, so each instance can be shown only once.
            this.Dispose();
        }
        #endregion

        #region mnuEdit_Click
        /// <summary>
        /// Routes through the toolbar button so the selection check lives in one place.
        /// </summary>
        private void mnuEdit_Click(object sender, EventArgs e)
        {
            this.btnEdit.PerformClick();
        }
        #endregion
        #region mnuDelete_Click
        private void mnuDelete_Click(object sender, EventArgs e)
        {
            this.btnDelete.PerformClick();
        }
        #endregion
        #region mnuOrder_Click
        /// <summary>
        /// Creates an order for the selected customer. After OK, that customer's row is fetched
        /// again so the order-related columns in its row are reread.
        /// </summary>
        private void mnuOrder_Click(object sender, EventArgs e)
        {
            int id = Tools.GetSelectedId(gridView1);
            if (id == 0)
            {
                return;
            }
            SalesOrderInfoForm dlg = new SalesOrderInfoForm();
            // Id 0 opens a new order, with the customer preset to the selected one.
            dlg.Id = 0;
            dlg.CustomerId = id;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DataTable dt = (DataTable)gridControl1.DataSource;
                // As in edit, the selected Id must be present in the bound table for Select to
                // return a row.
                DataRow row = dt.Select("ID=" + id)[0];
                SqlRecord record = new SqlRecord("Customer_List", id);
                string query = this.GetSqlQuery("Id=" + id);
                record.FetchRow(row, query);
                gridView1.RefreshData();
            }
            dlg.Dispose();
        }
        #endregion
        #region btnExportMailList_ItemClick
        private void btnExportMailList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Flag 1 selects the Email column.
            this.SaveFieldValues(1);
        }
        #endregion
        #region btnExportMobileList_ItemClick
        private void btnExportMobileList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Flag 2 selects the Mobile column; any value other than 1 does the same.
            this.SaveFieldValues(2);
        }
        #endregion
        #region SaveFieldValues
        /// <summary>
        /// Writes one column of the grid view, Email or Mobile, to a text file. Rows are read
        /// through the view, so its filtering and order apply.
        /// </summary>
        private void SaveFieldValues(int flag)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "文本文件|*.txt";
            dlg.Title = "导出" + (flag == 1 ? "邮件" : "手机") + "列表";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                StringBuilder str = new StringBuilder();
                SqlRecord record = new SqlRecord("Customer_List", 0);
                // Only non-empty values are written, one per line, in the system's default ANSI
                // code page.
                for (int i = 0; i < gridView1.RowCount; i++)
                {
                    object o = gridView1.GetRowCellValue(i, (flag == 1 ? "Email" : "Mobile"));
                    if (o != null && o.ToString() != "")
                    {
                        str.Append(o + Environment.NewLine);
                    }
                }
                // The false argument overwrites an existing file instead of appending to it.
                StreamWriter sw = new StreamWriter(dlg.FileName, false, Encoding.Default);
                sw.Write(str.ToString());
                sw.Close();
                str.Remove(0, str.Length);
                if (Tools.ShowConfirm("是否要打开刚刚导出的文件？"))
                {
                    Api.ShellExecute(this.Handle, "Open", dlg.FileName, null, null, 1);
                }
            }
            dlg.Dispose();
        }
        #endregion
        #region btnExportMailCard_ItemClick
        /// <summary>
        /// Builds an HTML label sheet in three passes: all pages are laid out with numbered
        /// placeholders, each placeholder is filled with one customer's label, and the unused ones
        /// are blanked. The Id of each row is collected first.
        /// </summary>
        private void btnExportMailCard_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "信封标签文件|*.htm";
            dlg.Title = "导出客户信封标签";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ArrayList list = new ArrayList();
                for (int i = 0; i < gridView1.RowCount; i++)
                {
                    // Null Ids are skipped, so only rows with an Id get a label.
                    object o = gridView1.GetRowCellValue(i, "Id");
                    if (o != null)
                    {
                        list.Add(o);
                    }
                }
                StringBuilder str = new StringBuilder();
                // 2 labels of 320px make up the 640px table width, and 10 rows of 2 labels give 20
                // labels per page.
                int PER_ROW = 2;        //每行2张
                int PER_PAGE = 10;      //每页10行
                // With zero customers pageCount stays 0, so no tables are built and an empty file
                // is written.
                int listCount = list.Count;
                // Round the page count up so a partly filled last page is still laid out. For
                // example, 25 customers at 20 labels per page gives 25 / 20 = 1, and 25 > 20
                // raises it to 2 pages with 40 slots.
                int pageCount = listCount / (PER_ROW * PER_PAGE);
                if (listCount > PER_ROW * PER_PAGE * pageCount)
                {
                    pageCount++;
                }
                // Placeholders are numbered from 1 across all pages, so label n ends up on page (n
                // - 1) / 20 in row order.
                int j = 1;
                // j numbers the placeholders across all pages. Its final value is one past the
                // last slot.
                for (int m = 0; m < pageCount; m++)
                {
                    str.Append("<table width='640px' style='border:solid 1px black;border-collapse:collapse;' cellpadding='0' cellspacing='0'>");
                    for (int k = 0; k < PER_PAGE; k++)
                    {
                        str.Append("<tr>");
                        for (int h = 0; h < PER_ROW; h++)
                        {
                            str.Append("<td style='border:solid 1px black;height:90px;width:320px;' align='center'>{MailCard" + j + "}</td>");
                            j++;
                        }
                        str.Append("</tr>");
                    }
                    str.Append("</table>");
                    // Each table is followed by a forced page break so every page prints
                    // separately.
                    str.Append("<div style='page-break-after:always'></div>");
                }
                // Label text is the address, then the name followed by "（收）", then the mobile
                // number, separated by HTML line breaks.
                string composeStr = "{0}<br>{1}（收）<br>{2}";
                j = 1;
                // FetchValue reloads the record after each ChangeId, so the indexer returns that
                // customer's fields.
                SqlRecord record = new SqlRecord("Customer_List", 0);
                for (int i1 = 0; i1 < list.Count; i1++)
                {
                    // Each label reloads its customer from Customer_List by Id, so the address,
                    // name and mobile come from the table and not from the grid cells.
                    record.ChangeId((int)list[i1]);
                    record.FetchValue();
                    string labelText = String.Format(composeStr, record["Address"].ToString(), record["Name"].ToString(), record["Mobile"].ToString());
                    // Each placeholder includes its closing brace, so replacing {MailCard1} leaves
                    // {MailCard10} to {MailCard19} untouched.
                    str.Replace("{MailCard" + j + "}", labelText);
                    j++;
                }
                // Blank the slots left over after the last customer. With 25 customers,
                // placeholders 26 to 40 become empty cells.
                for (int i2 = j; i2 <= PER_ROW * PER_PAGE * pageCount; i2++)
                {
                    str.Replace("{MailCard" + i2 + "}", "");
                }
                // Written with the same default encoding as the text list exports.
                StreamWriter sw = new StreamWriter(dlg.FileName, false, Encoding.Default);
                sw.Write(str.ToString());
                sw.Close();
                str.Remove(0, str.Length);
                if (Tools.ShowConfirm("是否要打开刚刚导出的文件？"))
                {
                    Api.ShellExecute(this.Handle, "Open", dlg.FileName, null, null, 1);
                }
            }
            dlg.Dispose();
        }
        #endregion
        #region chkFlag1_CheckedChanged
        private void chkFlag1_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The three flags act as a radio group: checking one clears the other two. Unchecking
            // the current one leaves none checked, which lists every customer.
            if (chkFlag1.Checked)
            {
                chkFlag2.Checked = false;
                chkFlag3.Checked = false;
            }
            // Each flag change reloads with an empty base filter, so any filter stored in
            // LastFilter is dropped.
            BindGrid("");
        }
        #endregion
        #region chkFlag2_CheckedChanged
        private void chkFlag2_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (chkFlag2.Checked)
            {
                chkFlag1.Checked = false;
                chkFlag3.Checked = false;
            }
            // Same rule as chkFlag1: checking this clears the other two, then the list reloads.
            BindGrid("");
        }
        #endregion
        #region chkFlag3_CheckedChanged
        private void chkFlag3_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (chkFlag3.Checked)
            {
                chkFlag1.Checked = false;
                chkFlag2.Checked = false;
            }
            // Same rule again for the "non-order customers" item.
            BindGrid("");
        }
        #endregion
        #region btnImport_ItemClick
        /// <summary>
        /// Runs the import wizard for Customer_List. The list is not reloaded afterwards, so
        /// imported customers appear after the next refresh or filter change.
        /// </summary>
        private void btnImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportWizardForm dlg = new ImportWizardForm();
            dlg.ImportTable = "Customer_List";
            dlg.ShowDialog();
            dlg.Dispose();
        }
        #endregion
        #region chkMemoDay_CheckedChanged
        private void chkMemoDay_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Reloads with an empty base filter, so the memo-day clause is added or dropped
            // according to the new check state.
            this.BindGrid("");
        }
        #endregion
        #region mnuMail_Click
        /// <summary>
        /// Collects the Email values of the selected non-group rows into one recipient list.
        /// </summary>
        private void mnuMail_Click(object sender, EventArgs e)
        {
            if (gridView1.SelectedRowsCount == 0)
            {
                return;
            }
            string emails = "";
            int[] rows = gridView1.GetSelectedRows();
            SqlRecord record = new SqlRecord("Customer_List", 0);
            for (int i = 0; i < rows.Length; i++)
            {
                if (!gridView1.IsGroupRow(rows[i]))
                {
                    // Addresses are joined with ";" into a single mailto: link. If no selected row
                    // has an address, nothing opens.
                    string email = gridView1.GetRowCellValue(rows[i], "Email").ToString();
                    if (!String.IsNullOrEmpty(email))
                    {
                        if (emails != "")
                        {
                            emails += ";";
                        }
                        emails += email;
                    }
                }
            }
            if (emails != "")
            {
                // Opens the default mail handler with the semicolon-joined recipients.
                Api.ShellExecute(this.Handle, "Open", "mailto:" + emails, null, null, 1);
            }
        }
        #endregion
        #region mnuSM_Click
        /// <summary>
        /// Collects the Mobile values of the selected non-group rows for the message form.
        /// </summary>
        private void mnuSM_Click(object sender, EventArgs e)
        {
            if (gridView1.SelectedRowsCount == 0)
            {
                return;
            }
            string mobile = "";
            int[] rows = gridView1.GetSelectedRows();
            SqlRecord record = new SqlRecord("Customer_List", 0);
            for (int i = 0; i < rows.Length; i++)
            {
                if (!gridView1.IsGroupRow(rows[i]))
                {
                    // Numbers are joined with "," for the message form, which opens only if at
                    // least one number was found.
                    string s = gridView1.GetRowCellValue(rows[i], "Mobile").ToString();
                    if (!String.IsNullOrEmpty(s))
                    {
                        if (mobile != "")
                        {
                            mobile += ",";
                        }
                        mobile += s;
                    }
                }
            }
            if (mobile != "")
            {
                SmSendForm dlg = new SmSendForm();
                // The message form receives the comma-joined numbers in one string.
                dlg.Mobile = mobile;
                dlg.ShowDialog();
                dlg.Dispose();
            }
        }
        #endregion
        #region mnuScheduler_Click
        private void mnuScheduler_Click(object sender, EventArgs e)
        {
            int id = Tools.GetSelectedId(gridView1);
            if (id == 0)
            {
                return;
            }
            // This assumes the form is an MDI child of MainForm.
            MainForm frm = (MainForm)this.MdiParent;
            // Hands the selected customer's Id to the parent window's scheduler view.
            frm.ShowCustomerScheduler(id);
        }
        #endregion
        #region btnAction_ItemClick
        private void btnAction_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The toolbar button goes through the context menu item, so both share the selection
            // check.
            this.mnuScheduler.PerformClick();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Also reached when the FormClosed handler disposes the form. The designer container is
        /// released first, then the base class disposes the controls.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion

        #region Windows Form 设计器生成的代码
        /// <summary>
        /// Builds the toolbar with Export, Filters and Grid layout submenus, and wires each bar
        /// item to its handler, with the check items using CheckedChanged. The grid is read-only
        /// and multi-select, always shows its filter panel, starts sorted by CreateDate descending,
        /// and uses the context menu. colID is bound to Id but kept out of the customization form
        /// so handlers can read it. Number, postal code, address, totals and last order date start
        /// hidden.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerListForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnAdd = new DevExpress.XtraBars.BarButtonItem();
            this.btnEdit = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnImport = new DevExpress.XtraBars.BarButtonItem();
            this.bsExport = new DevExpress.XtraBars.BarSubItem();
            this.btnExportToExcel = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportMailCard = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportMailList = new DevExpress.XtraBars.BarButtonItem();
            this.btnExportMobileList = new DevExpress.XtraBars.BarButtonItem();
            this.bsFilters = new DevExpress.XtraBars.BarSubItem();
            this.chkFlag1 = new DevExpress.XtraBars.BarCheckItem();
            this.chkFlag2 = new DevExpress.XtraBars.BarCheckItem();
            this.chkFlag3 = new DevExpress.XtraBars.BarCheckItem();
            this.chkMemoDay = new DevExpress.XtraBars.BarCheckItem();
            this.btnRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.bsGridLayout = new DevExpress.XtraBars.BarSubItem();
            this.btnCustomColumns = new DevExpress.XtraBars.BarButtonItem();
            this.btnSaveGridLayout = new DevExpress.XtraBars.BarButtonItem();
            this.bsLayoutItems = new DevExpress.XtraBars.BarSubItem();
            this.btnPrint = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.SmallImages = new DevExpress.Utils.ImageCollection(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuClone = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSplit = new System.Windows.Forms.ToolStripSeparator();
            this.mnuScheduler = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSM = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMail = new System.Windows.Forms.ToolStripMenuItem();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Alpha = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.OriginTypeName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.AreaTypeName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TypeName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRank = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Tel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Mobile = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Fax = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Email = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Web = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CreateDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.PostalCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Address = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTotalSalesPrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTotalSalesPrice2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLastOrderDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ttc = new DevExpress.Utils.ToolTipController(this.components);
            this.btnAction = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmallImages)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // barManager1
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Images = this.SmallImages;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnAdd,
            this.btnEdit,
            this.btnDelete,
            this.btnRefresh,
            this.btnPrint,
            this.btnCustomColumns,
            this.bsGridLayout,
            this.btnSaveGridLayout,
            this.btnExportToExcel,
            this.btnExportMailCard,
            this.btnExportMailList,
            this.btnExportMobileList,
            this.btnImport,
            this.bsFilters,
            this.bsExport,
            this.chkFlag1,
            this.chkFlag2,
            this.chkFlag3,
            this.bsLayoutItems,
            this.chkMemoDay,
            this.btnAction});
            this.barManager1.MaxItemId = 48;
            this.barManager1.ShowFullMenus = true;
            // bar1
            this.bar1.BarName = "Main";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnImport, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsExport),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAction, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsFilters, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRefresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsGridLayout, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPrint)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "客户资料管理";
            // btnAdd
            this.btnAdd.Caption = "新增客户";
            this.btnAdd.Id = 0;
            this.btnAdd.ImageIndex = 0;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAdd_ItemClick);
            // btnEdit
            this.btnEdit.Caption = "打开";
            this.btnEdit.Id = 1;
            this.btnEdit.ImageIndex = 6;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEdit_ItemClick);
            // btnDelete
            this.btnDelete.Caption = "删除选定";
            this.btnDelete.Id = 2;
            this.btnDelete.ImageIndex = 2;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // btnImport
            this.btnImport.Caption = "导入客户";
            this.btnImport.Id = 23;
            this.btnImport.ImageIndex = 11;
            this.btnImport.Name = "btnImport";
            this.btnImport.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnImport_ItemClick);
            // bsExport
            this.bsExport.Caption = "导出...";
            this.bsExport.Id = 31;
            this.bsExport.ImageIndex = 10;
            this.bsExport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExportToExcel),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExportMailCard),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExportMailList),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExportMobileList)});
            this.bsExport.Name = "bsExport";
            this.bsExport.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // btnExportToExcel
            this.btnExportToExcel.Caption = "导出到Excel";
            this.btnExportToExcel.Hint = "将当前客户导出到Excel文件";
            this.btnExportToExcel.Id = 14;
            this.btnExportToExcel.ImageIndex = 8;
            this.btnExportToExcel.Name = "btnExportToExcel";
            this.btnExportToExcel.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnExportToExcel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportToExcel_ItemClick);
            // btnExportMailCard
            this.btnExportMailCard.Caption = "导出信封标签";
            this.btnExportMailCard.Id = 20;
            this.btnExportMailCard.ImageIndex = 9;
            this.btnExportMailCard.Name = "btnExportMailCard";
            this.btnExportMailCard.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnExportMailCard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportMailCard_ItemClick);
            // btnExportMailList
            this.btnExportMailList.Caption = "导出邮件列表";
            this.btnExportMailList.Id = 21;
            this.btnExportMailList.Name = "btnExportMailList";
            this.btnExportMailList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportMailList_ItemClick);
            // btnExportMobileList
            this.btnExportMobileList.Caption = "导出手机列表";
            this.btnExportMobileList.Id = 22;
            this.btnExportMobileList.Name = "btnExportMobileList";
            this.btnExportMobileList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportMobileList_ItemClick);
            // bsFilters
            this.bsFilters.Caption = "筛选";
            this.bsFilters.Id = 25;
            this.bsFilters.ImageIndex = 4;
            this.bsFilters.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.chkFlag1, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkFlag2),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkFlag3),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkMemoDay, true)});
            this.bsFilters.Name = "bsFilters";
            this.bsFilters.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // chkFlag1
            this.chkFlag1.Caption = "全部客户";
            this.chkFlag1.Id = 36;
            this.chkFlag1.ImageIndex = 13;
            this.chkFlag1.Name = "chkFlag1";
            this.chkFlag1.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chkFlag1_CheckedChanged);
            // chkFlag2
            this.chkFlag2.Caption = "订单客户";
            this.chkFlag2.Id = 37;
            this.chkFlag2.ImageIndex = 14;
            this.chkFlag2.Name = "chkFlag2";
            this.chkFlag2.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chkFlag2_CheckedChanged);
            // chkFlag3
            this.chkFlag3.Caption = "非订单客户";
            this.chkFlag3.Id = 38;
            this.chkFlag3.ImageIndex = 15;
            this.chkFlag3.Name = "chkFlag3";
            this.chkFlag3.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chkFlag3_CheckedChanged);
            // chkMemoDay
            this.chkMemoDay.Caption = "近期有纪念日的客户";
            this.chkMemoDay.Id = 46;
            this.chkMemoDay.ImageIndex = 16;
            this.chkMemoDay.Name = "chkMemoDay";
            this.chkMemoDay.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chkMemoDay_CheckedChanged);
            // btnRefresh
            this.btnRefresh.Caption = "刷新";
            this.btnRefresh.Hint = "刷新并显示全部记录";
            this.btnRefresh.Id = 4;
            this.btnRefresh.ImageIndex = 3;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRefresh_ItemClick);
            // bsGridLayout
            this.bsGridLayout.Caption = "表格布局";
            this.bsGridLayout.Id = 10;
            this.bsGridLayout.ImageIndex = 7;
            this.bsGridLayout.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCustomColumns),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSaveGridLayout),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsLayoutItems)});
            this.bsGridLayout.Name = "bsGridLayout";
            this.bsGridLayout.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // btnCustomColumns
            this.btnCustomColumns.Caption = "自定义栏目";
            this.btnCustomColumns.Id = 8;
            this.btnCustomColumns.Name = "btnCustomColumns";
            this.btnCustomColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCustomColumns_ItemClick);
            // btnSaveGridLayout
            this.btnSaveGridLayout.Caption = "保存表格布局";
            this.btnSaveGridLayout.Id = 11;
            this.btnSaveGridLayout.Name = "btnSaveGridLayout";
            this.btnSaveGridLayout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSaveGridLayout_ItemClick);
            // bsLayoutItems
            this.bsLayoutItems.Caption = "载入表格布局";
            this.bsLayoutItems.Id = 44;
            this.bsLayoutItems.ImageIndex = 17;
            this.bsLayoutItems.Name = "bsLayoutItems";
            // btnPrint
            this.btnPrint.Caption = "打印";
            this.btnPrint.Id = 6;
            this.btnPrint.ImageIndex = 5;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPrint_ItemClick);
            // SmallImages
            this.SmallImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("SmallImages.ImageStream")));
            // contextMenuStrip1
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuClone,
            this.mnuEdit,
            this.mnuDelete,
            this.mnuSplit,
            this.mnuScheduler,
            this.mnuOrder,
            this.toolStripMenuItem1,
            this.mnuSM,
            this.mnuMail});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(147, 170);
            // mnuClone
            this.mnuClone.Image = ((System.Drawing.Image)(resources.GetObject("mnuClone.Image")));
            this.mnuClone.Name = "mnuClone";
            this.mnuClone.Size = new System.Drawing.Size(146, 22);
            this.mnuClone.Text = "克隆这个客户";
            this.mnuClone.Click += new System.EventHandler(this.mnuClone_Click);
            // mnuEdit
            this.mnuEdit.Image = ((System.Drawing.Image)(resources.GetObject("mnuEdit.Image")));
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(146, 22);
            this.mnuEdit.Text = "打开";
            this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
            // mnuDelete
            this.mnuDelete.Image = ((System.Drawing.Image)(resources.GetObject("mnuDelete.Image")));
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size(146, 22);
            this.mnuDelete.Text = "删除";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // mnuSplit
            this.mnuSplit.Name = "mnuSplit";
            this.mnuSplit.Size = new System.Drawing.Size(143, 6);
            // mnuScheduler
            this.mnuScheduler.Image = ((System.Drawing.Image)(resources.GetObject("mnuScheduler.Image")));
            this.mnuScheduler.Name = "mnuScheduler";
            this.mnuScheduler.Size = new System.Drawing.Size(146, 22);
            this.mnuScheduler.Text = "查看行动记录";
            this.mnuScheduler.Click += new System.EventHandler(this.mnuScheduler_Click);
            // mnuOrder
            this.mnuOrder.Image = ((System.Drawing.Image)(resources.GetObject("mnuOrder.Image")));
            this.mnuOrder.Name = "mnuOrder";
            this.mnuOrder.Size = new System.Drawing.Size(146, 22);
            this.mnuOrder.Text = "新增订单";
            this.mnuOrder.Click += new System.EventHandler(this.mnuOrder_Click);
            // toolStripMenuItem1
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(143, 6);
            // mnuSM
            this.mnuSM.Image = ((System.Drawing.Image)(resources.GetObject("mnuSM.Image")));
            this.mnuSM.Name = "mnuSM";
            this.mnuSM.Size = new System.Drawing.Size(146, 22);
            this.mnuSM.Text = "发短信";
            this.mnuSM.Click += new System.EventHandler(this.mnuSM_Click);
            // mnuMail
            this.mnuMail.Image = ((System.Drawing.Image)(resources.GetObject("mnuMail.Image")));
            this.mnuMail.Name = "mnuMail";
            this.mnuMail.Size = new System.Drawing.Size(146, 22);
            this.mnuMail.Text = "发邮件";
            this.mnuMail.Click += new System.EventHandler(this.mnuMail_Click);
            // gridControl1
            this.gridControl1.ContextMenuStrip = this.contextMenuStrip1;
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 26);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(819, 434);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            this.gridControl1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.gridControl1_MouseDoubleClick);
            this.gridControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridControl1_KeyDown);
            // gridView1
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colID,
            this.Alpha,
            this.colName,
            this.OriginTypeName,
            this.AreaTypeName,
            this.TypeName,
            this.colRank,
            this.Tel,
            this.Mobile,
            this.Fax,
            this.Email,
            this.Web,
            this.CreateDate,
            this.colNumber,
            this.PostalCode,
            this.Address,
            this.colTotalSalesPrice,
            this.colTotalSalesPrice2,
            this.colLastOrderDate});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Images = this.SmallImages;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsPrint.AutoWidth = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.ShowAlways;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.CreateDate, DevExpress.Data.ColumnSortOrder.Descending)});
            // colID
            this.colID.Caption = "ID";
            this.colID.FieldName = "Id";
            this.colID.Name = "colID";
            this.colID.OptionsColumn.ShowInCustomizationForm = false;
            // Alpha
            this.Alpha.Caption = "首拼";
            this.Alpha.FieldName = "Alpha";
            this.Alpha.ImageIndex = 12;
            this.Alpha.Name = "Alpha";
            this.Alpha.Visible = true;
            this.Alpha.VisibleIndex = 0;
            // colName
            this.colName.Caption = "名称";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 1;
            // OriginTypeName
            this.OriginTypeName.Caption = "客户来源";
            this.OriginTypeName.FieldName = "OriginTypeName";
            this.OriginTypeName.Name = "OriginTypeName";
            this.OriginTypeName.Visible = true;
            this.OriginTypeName.VisibleIndex = 2;
            // AreaTypeName
            this.AreaTypeName.Caption = "区域";
            this.AreaTypeName.FieldName = "AreaTypeName";
            this.AreaTypeName.Name = "AreaTypeName";
            this.AreaTypeName.Visible = true;
            this.AreaTypeName.VisibleIndex = 3;
            // TypeName
            this.TypeName.Caption = "类型";
            this.TypeName.FieldName = "TypeName";
            this.TypeName.Name = "TypeName";
            this.TypeName.Visible = true;
            this.TypeName.VisibleIndex = 4;
            // colRank
            this.colRank.AppearanceHeader.Options.UseTextOptions = true;
            this.colRank.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colRank.Caption = "客户评分";
            this.colRank.FieldName = "Rank";
            this.colRank.Name = "colRank";
            this.colRank.Visible = true;
            this.colRank.VisibleIndex = 5;
            // Tel
            this.Tel.Caption = "电话";
            this.Tel.FieldName = "Tel";
            this.Tel.Name = "Tel";
            this.Tel.Visible = true;
            this.Tel.VisibleIndex = 6;
            // Mobile
            this.Mobile.Caption = "手机";
            this.Mobile.FieldName = "Mobile";
            this.Mobile.Name = "Mobile";
            this.Mobile.Visible = true;
            this.Mobile.VisibleIndex = 7;
            // Fax
            this.Fax.Caption = "传真";
            this.Fax.FieldName = "Fax";
            this.Fax.Name = "Fax";
            this.Fax.Visible = true;
            this.Fax.VisibleIndex = 8;
            // Email
            this.Email.Caption = "邮箱";
            this.Email.FieldName = "Email";
            this.Email.Name = "Email";
            this.Email.Visible = true;
            this.Email.VisibleIndex = 9;
            // Web
            this.Web.Caption = "网站";
            this.Web.FieldName = "Web";
            this.Web.Name = "Web";
            this.Web.Visible = true;
            this.Web.VisibleIndex = 10;
            // CreateDate
            this.CreateDate.Caption = "创建时间";
            this.CreateDate.FieldName = "CreateDate";
            this.CreateDate.Name = "CreateDate";
            this.CreateDate.Visible = true;
            this.CreateDate.VisibleIndex = 11;
            // colNumber
            this.colNumber.Caption = "客户编号";
            this.colNumber.FieldName = "Title";
            this.colNumber.Name = "colNumber";
            // PostalCode
            this.PostalCode.Caption = "邮编";
            this.PostalCode.FieldName = "PostalCode";
            this.PostalCode.Name = "PostalCode";
            // Address
            this.Address.Caption = "地址";
            this.Address.FieldName = "Address";
            this.Address.Name = "Address";
            // colTotalSalesPrice
            this.colTotalSalesPrice.AppearanceHeader.Options.UseTextOptions = true;
            this.colTotalSalesPrice.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colTotalSalesPrice.Caption = "总消费额";
            this.colTotalSalesPrice.DisplayFormat.FormatString = "N2";
            this.colTotalSalesPrice.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colTotalSalesPrice.FieldName = "TotalSalesPrice";
            this.colTotalSalesPrice.Name = "colTotalSalesPrice";
            // colTotalSalesPrice2
            this.colTotalSalesPrice2.AppearanceHeader.Options.UseTextOptions = true;
            this.colTotalSalesPrice2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colTotalSalesPrice2.Caption = "总毛利润";
            this.colTotalSalesPrice2.DisplayFormat.FormatString = "N2";
            this.colTotalSalesPrice2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colTotalSalesPrice2.FieldName = "TotalSalesPrice2";
            this.colTotalSalesPrice2.Name = "colTotalSalesPrice2";
            // colLastOrderDate
            this.colLastOrderDate.Caption = "最近购买时间";
            this.colLastOrderDate.FieldName = "LastOrderDate";
            this.colLastOrderDate.Name = "colLastOrderDate";
            // ttc
            this.ttc.AutoPopDelay = 3000;
            this.ttc.Rounded = true;
            this.ttc.ShowBeak = true;
            // btnAction
            this.btnAction.Caption = "行动记录";
            this.btnAction.Id = 47;
            this.btnAction.ImageIndex = 16;
            this.btnAction.Name = "btnAction";
            this.btnAction.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAction.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAction_ItemClick);
            // CustomerListForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(819, 460);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "CustomerListForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "客户资料管理";
            this.Load += new System.EventHandler(this.CustomerListForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CustomerListForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmallImages)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
