/*
 * Shows and saves one Sales_Product_List product, including its custom fields. Load copies the
 * stored values into the editors when Id > 0, then fills the type list and builds the custom-field
 * editors for the same Id. OK checks the name, copies the editors and custom fields into a
 * SqlRecord, saves it, and returns OK only on success.
 */
using System;
using System.Windows.Forms;

namespace BraraTia.zkCRM.Sales
{
	/// <summary>
	/// 产品资料窗口：显示并保存 Sales_Product_List 中 Id 指定的产品（Id 为 0 时新增）
	/// </summary>
	public class SalesProductInfoForm : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;
		#region UI控件
		private DevExpress.Utils.ImageCollection SmallImages;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.TextEdit txtName;
		private DevExpress.XtraEditors.ImageComboBoxEdit ddlType;
		private DevExpress.XtraEditors.TextEdit txtUnit;
		private DevExpress.XtraEditors.CalcEdit txtSalesPrice;
		private DevExpress.XtraEditors.CalcEdit txtStockPrice;
		private DevExpress.XtraEditors.CalcEdit txtAmount;
		private DevExpress.XtraEditors.MemoEdit txtDescription;
		private DevExpress.XtraEditors.XtraScrollableControl scrCustomFields;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		#endregion
		/// <summary>
		/// Must be set before the form is shown; 0 means a new product.
		/// </summary>
		public int Id;

		#region 构造器
		public SalesProductInfoForm()
		{
			InitializeComponent();
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region SalesProductInfoForm_Load
		private void SalesProductInfoForm_Load(object sender, EventArgs e)
		{
			// A new product starts with type "0" selected in the type list.
			string type = "0";
			if (Id > 0)
			{
				SqlRecord record = new SqlRecord("Sales_Product_List", Id);
				txtName.Text = record["Name"].ToString();
				type = record["Type"].ToString();
				txtUnit.Text = record["Unit"].ToString();
				txtSalesPrice.EditValue = record["SalesPrice"];
				txtStockPrice.EditValue = record["StockPrice"];
				txtAmount.EditValue = record["Amount"];
				txtDescription.Text = record["Description"].ToString();
			}
			Tools.FillImageComboBoxList(ddlType, "Sales_Product_Type", type);
			// Passing Id lets the custom-field editors show stored values; SaveCustomFieldValues
			// reads them back in btnOk_Click.
			Tools.BuildControls(scrCustomFields, SmallImages, "Sales_Product_List", Id);
		}
		#endregion

		#region btnOk_Click
		private void btnOk_Click(object sender, EventArgs e)
		{
			// The name is trimmed before the check, so a blank name is rejected too.
			if (txtName.Text.Trim() == "")
			{
				Tools.ShowInfo("请输入产品名称");
				txtName.Focus();
				return;
			}
			// The same Id as on load, so an existing product is updated, while 0 inserts a new
			// one.
			SqlRecord record = new SqlRecord("Sales_Product_List", Id);
			record["Name"] = txtName.Text.Trim();
			record["Type"] = Convert.ToInt32(ddlType.EditValue);
			record["Unit"] = txtUnit.Text;
			record["SalesPrice"] = Convert.ToDecimal(txtSalesPrice.EditValue);
			record["StockPrice"] = Convert.ToDecimal(txtStockPrice.EditValue);
			record["Amount"] = Convert.ToDecimal(txtAmount.EditValue);
			record["Description"] = txtDescription.Text;
			// Custom values go into the record before Save, so they are written in the same save.
			Tools.SaveCustomFieldValues(scrCustomFields, record);
			if (!record.Save())
			{
				Tools.ShowError("保存产品资料失败");
				return;
			}
			// Callers such as SalesOrderInfoForm reload their product list only when this returns
			// OK.
			this.DialogResult = DialogResult.OK;
		}
		#endregion

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SalesProductInfoForm));
			this.SmallImages = new DevExpress.Utils.ImageCollection(this.components);
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.txtName = new DevExpress.XtraEditors.TextEdit();
			this.ddlType = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.txtUnit = new DevExpress.XtraEditors.TextEdit();
			this.txtSalesPrice = new DevExpress.XtraEditors.CalcEdit();
			this.txtStockPrice = new DevExpress.XtraEditors.CalcEdit();
			this.txtAmount = new DevExpress.XtraEditors.CalcEdit();
			this.txtDescription = new DevExpress.XtraEditors.MemoEdit();
			this.scrCustomFields = new DevExpress.XtraEditors.XtraScrollableControl();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.SmallImages)).BeginInit();
			this.SuspendLayout();
			// 
			// SmallImages
			// 
			this.SmallImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("SmallImages.ImageStream")));
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(12, 15);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(60, 14);
			this.labelControl1.Text = "产品名称";
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(12, 41);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(60, 14);
			this.labelControl2.Text = "产品类型";
			// 
			// labelControl3
			// 
			this.labelControl3.Location = new System.Drawing.Point(222, 41);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(60, 14);
			this.labelControl3.Text = "计量单位";
			// 
			// labelControl4
			// 
			this.labelControl4.Location = new System.Drawing.Point(12, 67);
			this.labelControl4.Name = "labelControl4";
			this.labelControl4.Size = new System.Drawing.Size(60, 14);
			this.labelControl4.Text = "销售价";
			// 
			// labelControl5
			// 
			this.labelControl5.Location = new System.Drawing.Point(222, 67);
			this.labelControl5.Name = "labelControl5";
			this.labelControl5.Size = new System.Drawing.Size(60, 14);
			this.labelControl5.Text = "进货价";
			// 
			// labelControl6
			// 
			this.labelControl6.Location = new System.Drawing.Point(12, 93);
			this.labelControl6.Name = "labelControl6";
			this.labelControl6.Size = new System.Drawing.Size(60, 14);
			this.labelControl6.Text = "库存数量";
			// 
			// labelControl7
			// 
			this.labelControl7.Location = new System.Drawing.Point(12, 119);
			this.labelControl7.Name = "labelControl7";
			this.labelControl7.Size = new System.Drawing.Size(60, 14);
			this.labelControl7.Text = "产品说明";
			// 
			// labelControl8
			// 
			this.labelControl8.Location = new System.Drawing.Point(12, 190);
			this.labelControl8.Name = "labelControl8";
			this.labelControl8.Size = new System.Drawing.Size(120, 14);
			this.labelControl8.Text = "自定义信息";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(78, 12);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(344, 20);
			this.txtName.TabIndex = 0;
			// 
			// ddlType
			// 
			this.ddlType.Location = new System.Drawing.Point(78, 38);
			this.ddlType.Name = "ddlType";
			this.ddlType.Properties.SmallImages = this.SmallImages;
			this.ddlType.Size = new System.Drawing.Size(134, 20);
			this.ddlType.TabIndex = 1;
			// 
			// txtUnit
			// 
			this.txtUnit.Location = new System.Drawing.Point(288, 38);
			this.txtUnit.Name = "txtUnit";
			this.txtUnit.Size = new System.Drawing.Size(134, 20);
			this.txtUnit.TabIndex = 2;
			// 
			// txtSalesPrice
			// 
			this.txtSalesPrice.EditValue = 0;
			this.txtSalesPrice.Location = new System.Drawing.Point(78, 64);
			this.txtSalesPrice.Name = "txtSalesPrice";
			this.txtSalesPrice.Size = new System.Drawing.Size(134, 20);
			this.txtSalesPrice.TabIndex = 3;
			// 
			// txtStockPrice
			// 
			this.txtStockPrice.EditValue = 0;
			this.txtStockPrice.Location = new System.Drawing.Point(288, 64);
			this.txtStockPrice.Name = "txtStockPrice";
			this.txtStockPrice.Size = new System.Drawing.Size(134, 20);
			this.txtStockPrice.TabIndex = 4;
			// 
			// txtAmount
			// 
			this.txtAmount.EditValue = 0;
			this.txtAmount.Location = new System.Drawing.Point(78, 90);
			this.txtAmount.Name = "txtAmount";
			this.txtAmount.Size = new System.Drawing.Size(134, 20);
			this.txtAmount.TabIndex = 5;
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(78, 116);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(344, 60);
			this.txtDescription.TabIndex = 6;
			// 
			// scrCustomFields
			// 
			this.scrCustomFields.Location = new System.Drawing.Point(12, 208);
			this.scrCustomFields.Name = "scrCustomFields";
			this.scrCustomFields.Size = new System.Drawing.Size(410, 150);
			this.scrCustomFields.TabIndex = 7;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(266, 370);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 8;
			this.btnOk.Text = "确定(&O)";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(347, 370);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "取消(&C)";
			// 
			// SalesProductInfoForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(434, 405);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.labelControl3);
			this.Controls.Add(this.labelControl4);
			this.Controls.Add(this.labelControl5);
			this.Controls.Add(this.labelControl6);
			this.Controls.Add(this.labelControl7);
			this.Controls.Add(this.labelControl8);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.ddlType);
			this.Controls.Add(this.txtUnit);
			this.Controls.Add(this.txtSalesPrice);
			this.Controls.Add(this.txtStockPrice);
			this.Controls.Add(this.txtAmount);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.scrCustomFields);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SalesProductInfoForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "产品资料";
			this.Load += new System.EventHandler(this.SalesProductInfoForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.SmallImages)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
