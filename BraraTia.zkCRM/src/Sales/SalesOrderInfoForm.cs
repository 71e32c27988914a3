/*
 * Builds a new order for CustomerId in an in-memory table and then writes it to the database. On
 * load the form fills the customer name, a flow-number title and today's date, loads the product
 * list, and binds an empty m_Lines table to the grid. Choosing a product fills in its sales price.
 * Add appends a line priced by the entered price and costed by the product's StockPrice, and
 * ShowTotal recomputes the totals after every add or delete. OK saves the order header, reads back
 * its new Id, saves each line under it, and then updates stock and the customer's sales
 * statistics.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace BraraTia.zkCRM.Sales
{
	/// <summary>
	/// 新订单窗口：为 CustomerId 的客户录入订单及其产品，确定时保存订单、扣减库存并更新客户的消费统计
	/// </summary>
	public class SalesOrderInfoForm : DevExpress.XtraEditors.XtraForm
	{
		#region UI控件
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.LabelControl lblTotal;
		private DevExpress.XtraEditors.TextEdit txtCustomer;
		private DevExpress.XtraEditors.TextEdit txtTitle;
		private DevExpress.XtraEditors.DateEdit dtOrderDate;
		private DevExpress.XtraEditors.ImageComboBoxEdit ddlProduct;
		private DevExpress.XtraEditors.SimpleButton btnNewProduct;
		private DevExpress.XtraEditors.CalcEdit txtAmount;
		private DevExpress.XtraEditors.CalcEdit txtPrice;
		private DevExpress.XtraEditors.TextEdit txtDescription;
		private DevExpress.XtraEditors.SimpleButton btnAdd;
		private DevExpress.XtraEditors.SimpleButton btnDelete;
		private DevExpress.XtraGrid.GridControl gridControl1;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn colProductName;
		private DevExpress.XtraGrid.Columns.GridColumn colAmount;
		private DevExpress.XtraGrid.Columns.GridColumn colPrice;
		private DevExpress.XtraGrid.Columns.GridColumn colSalesPrice;
		private DevExpress.XtraGrid.Columns.GridColumn colDescription;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		#endregion
		/// <summary>
		/// Set only after the order header is saved, to the new order's Id.
		/// </summary>
		public int Id;
		public int CustomerId;
		/// <summary>
		/// Row order matches the ddlProduct items one to one, so ddlProduct.SelectedIndex indexes
		/// m_Products.Rows directly.
		/// </summary>
		private DataTable m_Products; //---可选的产品及其售价、进货价
		private DataTable m_Lines; //---订单产品：ProductId, ProductName, Amount, Price, SalesPrice(金额), Cost, Description
		/// <summary>
		/// Rebuilt from zero by ShowTotal; btnOk_Click stores them, so they must reflect the
		/// current m_Lines.
		/// </summary>
		private decimal m_Total, m_Cost; //---订单金额合计、成本合计

		#region 构造器
		public SalesOrderInfoForm()
		{
			InitializeComponent();
		}
		#endregion

		#region SalesOrderInfoForm_Load
		private void SalesOrderInfoForm_Load(object sender, EventArgs e)
		{
			// CustomerId must be set before the form loads.
			txtCustomer.Text = new SqlRecord("Customer_List", CustomerId)["Name"].ToString();
			txtTitle.Text = Tools.GetFlowNumber("Order");
			dtOrderDate.DateTime = DateTime.Today;
			BindProducts();
			// The column names match the Sales_Order_Product fields copied in btnOk_Click;
			// SalesPrice here is the line amount, not the unit price.
			m_Lines = new DataTable("Sales_Order_Product");
			m_Lines.Columns.Add("ProductId", typeof(int));
			m_Lines.Columns.Add("ProductName", typeof(string));
			m_Lines.Columns.Add("Amount", typeof(decimal));
			m_Lines.Columns.Add("Price", typeof(decimal));
			m_Lines.Columns.Add("SalesPrice", typeof(decimal));
			m_Lines.Columns.Add("Cost", typeof(decimal));
			m_Lines.Columns.Add("Description", typeof(string));
			gridControl1.DataSource = m_Lines;
			ddlProduct.SelectedIndex = 0;
			ShowTotal();
		}
		#endregion

		#region BindProducts
		private void BindProducts()
		{
			m_Products = AppObjects.AccessDB.GetDataTable("Sales_Product_List", "Select Id,Name,SalesPrice,StockPrice From Sales_Product_List Order By Name");
			// Clearing and refilling keeps the items aligned with the newly loaded m_Products rows
			// after a product is added.
			ddlProduct.Properties.Items.Clear();
			foreach (DataRow row in m_Products.Rows)
			{
				// Each item's value is the product Id, which lets EditValue select a product by
				// its Id.
				ddlProduct.Properties.Items.Add(new ImageComboBoxItem(row["Name"].ToString(), row["Id"], -1));
			}
		}
		#endregion

		#region btnNewProduct_Click
		// 新增的产品加入产品列表并被选中
		private void btnNewProduct_Click(object sender, EventArgs e)
		{
			SalesProductInfoForm fInfo = new SalesProductInfoForm();
			fInfo.Id = 0;
			if (fInfo.ShowDialog() == DialogResult.OK)
			{
				BindProducts();
				// The largest Id is taken as the product just saved and is selected in the list.
				ddlProduct.EditValue = AppObjects.AccessDB.GetMaxValue("Sales_Product_List", "Id");
			}
			fInfo.Dispose();
		}
		#endregion

		#region ddlProduct_SelectedIndexChanged
		// 选择产品时单价默认为该产品的销售价
		private void ddlProduct_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A SelectedIndex of -1 means nothing is selected, so the price is left as it is.
			if (ddlProduct.SelectedIndex >= 0)
				txtPrice.EditValue = m_Products.Rows[ddlProduct.SelectedIndex]["SalesPrice"];
		}
		#endregion

		#region btnAdd_Click
		private void btnAdd_Click(object sender, EventArgs e)
		{
			// Convert.ToDecimal of a null EditValue gives 0, so an empty amount is rejected by the
			// check below.
			decimal amount = Convert.ToDecimal(txtAmount.EditValue);
			decimal price = Convert.ToDecimal(txtPrice.EditValue);
			if (ddlProduct.SelectedIndex < 0)
			{
				Tools.ShowInfo("请选择产品");
				return;
			}
			if (amount <= 0)
			{
				Tools.ShowInfo("请输入产品数量");
				txtAmount.Focus();
				return;
			}
			DataRow product = m_Products.Rows[ddlProduct.SelectedIndex];
			// Example: amount 3 at price 12.50 with StockPrice 8 gives SalesPrice 37.50 and Cost
			// 24.00; the price may be edited, but cost always uses StockPrice.
			m_Lines.Rows.Add(product["Id"], product["Name"], amount, price, amount * price,
				amount * Convert.ToDecimal(product["StockPrice"]), txtDescription.Text);
			gridView1.RefreshData();
			// Product, amount and price are kept, so the next line starts from the same values.
			txtDescription.Text = "";
			ShowTotal();
		}
		#endregion

		#region btnDelete_Click
		private void btnDelete_Click(object sender, EventArgs e)
		{
			// Deleting through the view removes the focused row from m_Lines. ShowTotal then
			// disables the button when no rows are left.
			gridView1.DeleteRow(gridView1.FocusedRowHandle);
			ShowTotal();
		}
		#endregion

		#region ShowTotal
		private void ShowTotal()
		{
			// Example: lines of 37.50/24.00 and 20.00/15.00 give a total of 57.50 and a gross
			// profit (毛利) of 18.50.
			m_Total = m_Cost = 0;
			foreach (DataRow row in m_Lines.Rows)
			{
				m_Total += (decimal)row["SalesPrice"];
				m_Cost += (decimal)row["Cost"];
			}
			lblTotal.Text = string.Format("合计金额：{0:N2}    毛利：{1:N2}", m_Total, m_Total - m_Cost);
			btnDelete.Enabled = m_Lines.Rows.Count > 0;
		}
		#endregion

		#region btnOk_Click
		/// <summary>
		/// 保存订单和订单产品（金额 SalesPrice、成本 Cost、毛利 SalesPrice2），然后出库并更新客户统计
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			if (m_Lines.Rows.Count == 0)
			{
				Tools.ShowInfo("请至少添加一个订单产品");
				return;
			}
			// Id 0 makes SqlRecord insert a new order row.
			SqlRecord order = new SqlRecord("Sales_Order_List", 0);
			order["Title"] = txtTitle.Text.Trim();
			order["CustomerId"] = CustomerId;
			order["OrderDate"] = dtOrderDate.DateTime.Date;
			order["SalesPrice"] = m_Total;
			order["SalesPrice2"] = m_Total - m_Cost;
			if (!order.Save())
			{
				Tools.ShowError("保存订单失败");
				return;
			}
			// The new order is found as the largest Id in Sales_Order_List; every line links to it
			// through OrderId.
			Id = (int)AppObjects.AccessDB.GetMaxValue("Sales_Order_List", "Id");
			foreach (DataRow row in m_Lines.Rows)
			{
				SqlRecord line = new SqlRecord("Sales_Order_Product", 0);
				line["OrderId"] = Id;
				line["ProductId"] = row["ProductId"];
				line["Amount"] = row["Amount"];
				line["SalesPrice"] = row["SalesPrice"];
				line["Cost"] = row["Cost"];
				// Each line's SalesPrice2 is its gross profit, so the lines add up to the header's
				// SalesPrice2.
				line["SalesPrice2"] = (decimal)row["SalesPrice"] - (decimal)row["Cost"];
				line["Description"] = row["Description"];
				line.Save();
			}
			// Runs only after the header and all lines are written, since it works from the order
			// Id.
			BizHelper.UpdateOrderStock(2, Id);
			BizHelper.UpdateCustomerSales(CustomerId);
			// Setting DialogResult closes the modal form with OK; Cancel closes it through
			// CancelButton.
			this.DialogResult = DialogResult.OK;
		}
		#endregion

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.lblTotal = new DevExpress.XtraEditors.LabelControl();
			this.txtCustomer = new DevExpress.XtraEditors.TextEdit();
			this.txtTitle = new DevExpress.XtraEditors.TextEdit();
			this.dtOrderDate = new DevExpress.XtraEditors.DateEdit();
			this.ddlProduct = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.btnNewProduct = new DevExpress.XtraEditors.SimpleButton();
			this.txtAmount = new DevExpress.XtraEditors.CalcEdit();
			this.txtPrice = new DevExpress.XtraEditors.CalcEdit();
			this.txtDescription = new DevExpress.XtraEditors.TextEdit();
			this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
			this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colProductName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAmount = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colPrice = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSalesPrice = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(12, 15);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(60, 14);
			this.labelControl1.Text = "客户名称";
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(12, 41);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(60, 14);
			this.labelControl2.Text = "订单编号";
			// 
			// labelControl3
			// 
			this.labelControl3.Location = new System.Drawing.Point(282, 41);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(60, 14);
			this.labelControl3.Text = "订单日期";
			// 
			// labelControl4
			// 
			this.labelControl4.Location = new System.Drawing.Point(12, 75);
			this.labelControl4.Name = "labelControl4";
			this.labelControl4.Size = new System.Drawing.Size(60, 14);
			this.labelControl4.Text = "产品";
			// 
			// labelControl5
			// 
			this.labelControl5.Location = new System.Drawing.Point(282, 75);
			this.labelControl5.Name = "labelControl5";
			this.labelControl5.Size = new System.Drawing.Size(36, 14);
			this.labelControl5.Text = "数量";
			// 
			// labelControl6
			// 
			this.labelControl6.Location = new System.Drawing.Point(396, 75);
			this.labelControl6.Name = "labelControl6";
			this.labelControl6.Size = new System.Drawing.Size(36, 14);
			this.labelControl6.Text = "单价";
			// 
			// labelControl7
			// 
			this.labelControl7.Location = new System.Drawing.Point(12, 101);
			this.labelControl7.Name = "labelControl7";
			this.labelControl7.Size = new System.Drawing.Size(60, 14);
			this.labelControl7.Text = "说明";
			// 
			// lblTotal
			// 
			this.lblTotal.Location = new System.Drawing.Point(12, 338);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.Size = new System.Drawing.Size(340, 14);
			// 
			// txtCustomer
			// 
			this.txtCustomer.Location = new System.Drawing.Point(78, 12);
			this.txtCustomer.Name = "txtCustomer";
			this.txtCustomer.Properties.ReadOnly = true;
			this.txtCustomer.Size = new System.Drawing.Size(430, 20);
			this.txtCustomer.TabStop = false;
			// 
			// txtTitle
			// 
			this.txtTitle.Location = new System.Drawing.Point(78, 38);
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(190, 20);
			this.txtTitle.TabIndex = 0;
			// 
			// dtOrderDate
			// 
			this.dtOrderDate.Location = new System.Drawing.Point(348, 38);
			this.dtOrderDate.Name = "dtOrderDate";
			this.dtOrderDate.Size = new System.Drawing.Size(160, 20);
			this.dtOrderDate.TabIndex = 1;
			// 
			// ddlProduct
			// 
			this.ddlProduct.Location = new System.Drawing.Point(78, 72);
			this.ddlProduct.Name = "ddlProduct";
			this.ddlProduct.Size = new System.Drawing.Size(110, 20);
			this.ddlProduct.TabIndex = 2;
			this.ddlProduct.SelectedIndexChanged += new System.EventHandler(this.ddlProduct_SelectedIndexChanged);
			// 
			// btnNewProduct
			// 
			this.btnNewProduct.Location = new System.Drawing.Point(193, 70);
			this.btnNewProduct.Name = "btnNewProduct";
			this.btnNewProduct.Size = new System.Drawing.Size(75, 23);
			this.btnNewProduct.TabIndex = 11;
			this.btnNewProduct.Text = "新增产品(&N)";
			this.btnNewProduct.Click += new System.EventHandler(this.btnNewProduct_Click);
			// 
			// txtAmount
			// 
			this.txtAmount.EditValue = 1;
			this.txtAmount.Location = new System.Drawing.Point(318, 72);
			this.txtAmount.Name = "txtAmount";
			this.txtAmount.Size = new System.Drawing.Size(72, 20);
			this.txtAmount.TabIndex = 3;
			// 
			// txtPrice
			// 
			this.txtPrice.EditValue = 0;
			this.txtPrice.Location = new System.Drawing.Point(432, 72);
			this.txtPrice.Name = "txtPrice";
			this.txtPrice.Size = new System.Drawing.Size(76, 20);
			this.txtPrice.TabIndex = 4;
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(78, 98);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(268, 20);
			this.txtDescription.TabIndex = 5;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(352, 96);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(75, 23);
			this.btnAdd.TabIndex = 6;
			this.btnAdd.Text = "添加(&A)";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(433, 96);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(75, 23);
			this.btnDelete.TabIndex = 7;
			this.btnDelete.Text = "删除(&D)";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// gridControl1
			// 
			this.gridControl1.Location = new System.Drawing.Point(12, 128);
			this.gridControl1.MainView = this.gridView1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.Size = new System.Drawing.Size(496, 200);
			this.gridControl1.TabIndex = 8;
			this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colProductName,
			this.colAmount,
			this.colPrice,
			this.colSalesPrice,
			this.colDescription});
			this.gridView1.GridControl = this.gridControl1;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.Editable = false;
			this.gridView1.OptionsView.ColumnAutoWidth = true;
			// 
			// colProductName
			// 
			this.colProductName.Caption = "产品";
			this.colProductName.FieldName = "ProductName";
			this.colProductName.Name = "colProductName";
			this.colProductName.VisibleIndex = 0;
			// 
			// colAmount
			// 
			this.colAmount.Caption = "数量";
			this.colAmount.FieldName = "Amount";
			this.colAmount.Name = "colAmount";
			this.colAmount.VisibleIndex = 1;
			// 
			// colPrice
			// 
			this.colPrice.Caption = "单价";
			this.colPrice.DisplayFormat.FormatString = "N2";
			this.colPrice.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colPrice.FieldName = "Price";
			this.colPrice.Name = "colPrice";
			this.colPrice.VisibleIndex = 2;
			// 
			// colSalesPrice
			// 
			this.colSalesPrice.Caption = "金额";
			this.colSalesPrice.DisplayFormat.FormatString = "N2";
			this.colSalesPrice.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colSalesPrice.FieldName = "SalesPrice";
			this.colSalesPrice.Name = "colSalesPrice";
			this.colSalesPrice.VisibleIndex = 3;
			// 
			// colDescription
			// 
			this.colDescription.Caption = "说明";
			this.colDescription.FieldName = "Description";
			this.colDescription.Name = "colDescription";
			this.colDescription.VisibleIndex = 4;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(352, 334);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 9;
			this.btnOk.Text = "确定(&O)";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(433, 334);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "取消(&C)";
			// 
			// SalesOrderInfoForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(520, 369);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.labelControl3);
			this.Controls.Add(this.labelControl4);
			this.Controls.Add(this.labelControl5);
			this.Controls.Add(this.labelControl6);
			this.Controls.Add(this.labelControl7);
			this.Controls.Add(this.lblTotal);
			this.Controls.Add(this.txtCustomer);
			this.Controls.Add(this.txtTitle);
			this.Controls.Add(this.dtOrderDate);
			this.Controls.Add(this.ddlProduct);
			this.Controls.Add(this.btnNewProduct);
			this.Controls.Add(this.txtAmount);
			this.Controls.Add(this.txtPrice);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.gridControl1);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SalesOrderInfoForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "新订单";
			this.Load += new System.EventHandler(this.SalesOrderInfoForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
