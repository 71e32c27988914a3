/*
 * Card-style customer browser. A LayoutView in carousel mode shows up to 100 rows of
 * Customer_List, with toolbar commands to add, edit, delete, step through, refresh, print and save
 * the layout. The filter state lives in the toolbar itself: the three order-status check items and
 * the Id of the four filter sub-menus. SetFilterMenu fills those sub-menus from lookup tables, and
 * BindGrid turns them into a WHERE clause on every change. Add and edit open CustomerInfoForm and
 * then patch the bound DataTable instead of rebinding, and SetButtons recomputes which buttons can
 * be used.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout;
using System.Data.OleDb;
using System.Data;

namespace BraraTia.zkCRM.Customer
{
    /// <summary>
    /// 联系人管理窗口。
    /// </summary>
    public class CustomerCardForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Hosts layoutView1. Its DataSource is the DataTable from BindGrid, which add and edit
        /// cast back in order to patch rows.
        /// </summary>
        protected DevExpress.XtraGrid.GridControl gridControl1;
		/// <summary>
		/// Owns barManager1, SmallImages and ttc, which Dispose releases through it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Carousel view with editing turned off, so data changes only through the toolbar dialogs.
		/// Its collapse button is redirected to edit.
		/// </summary>
		protected DevExpress.XtraGrid.Views.Layout.LayoutView layoutView1;
		/// <summary>
		/// Each text column is read-only and bound by FieldName to the Customer_List column of that
		/// name. Its caption is the label shown on the card.
		/// </summary>
		private DevExpress.XtraGrid.Columns.LayoutViewColumn colAddress;
		private DevExpress.XtraGrid.Columns.LayoutViewColumn colFax;
		private DevExpress.XtraGrid.Columns.LayoutViewColumn colMobile;
		private DevExpress.XtraGrid.Columns.LayoutViewColumn colName;
		private DevExpress.XtraGrid.Columns.LayoutViewColumn colTel;
		/// <summary>
		/// Shows Photo through CustomerPhoto, a read-only zoomed picture editor that holds byte
		/// arrays, in a fixed 120 by 154 slot on the left of the card.
		/// </summary>
		private DevExpress.XtraGrid.Columns.LayoutViewColumn colPhoto;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit CustomerPhoto;
		/// <summary>
		/// Customization is disabled on both the manager and the bar, so users cannot rearrange the
		/// toolbar.
		/// </summary>
		private DevExpress.XtraBars.BarManager barManager1;
		/// <summary>
		/// Single top bar that takes its whole row. Separators come before Back and before Print.
		/// </summary>
		private DevExpress.XtraBars.Bar MainBar;
		private DevExpress.XtraBars.BarButtonItem btnAdd;
		private DevExpress.XtraBars.BarButtonItem btnEdit;
		/// <summary>
		/// Also bound to the Delete key as a bar shortcut, and gridControl1_KeyDown handles the
		/// same key.
		/// </summary>
		private DevExpress.XtraBars.BarButtonItem btnDelete;
		private DevExpress.XtraBars.BarButtonItem btnPrint;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem btnAddContactRecord;
		private DevExpress.XtraBars.BarButtonItem btnManageContactRecords;
		private DevExpress.XtraGrid.Columns.LayoutViewColumn colMail;
		private DevExpress.XtraGrid.Columns.LayoutViewColumn colWeb;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField layoutViewField_colRelationType;
		/// <summary>
		/// Bound to Id but placed only in HiddenItems, so the key stays off the card. Edit and
		/// delete read it with GetFocusedRowCellValue.
		/// </summary>
		private DevExpress.XtraGrid.Columns.LayoutViewColumn colId;
		private DevExpress.XtraBars.BarButtonItem btnRefresh;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField layoutViewField_colId;
		/// <summary>
		/// Images from the form resources. Toolbar items use indexes 0 to 8, the order-status items
		/// 9 to 11, and the filter menu items 12 to 16.
		/// </summary>
		private DevExpress.Utils.ImageCollection SmallImages;
		/// <summary>
		/// Back and Next start disabled, and SetButtons enables them once data is bound.
		/// </summary>
		private DevExpress.XtraBars.BarButtonItem btnBack;
		private DevExpress.XtraBars.BarButtonItem btnNext;
		/// <summary>
		/// Filter menu: the three order-status check items, then the four sub-menus that are filled
		/// at load.
		/// </summary>
		private DevExpress.XtraBars.BarSubItem bsFind;
		/// <summary>
		/// Like Description and the two totals, kept in HiddenItems instead of on the template
		/// card, so the card does not show it.
		/// </summary>
		private DevExpress.XtraGrid.Columns.LayoutViewColumn PostalCode;
		private DevExpress.XtraGrid.Columns.LayoutViewColumn Description;
        private DevExpress.XtraBars.BarButtonItem btnSaveLayout;
        /// <summary>
        /// Shows the save confirmation, and its AutoPopDelay hides it after 3000 ms.
        /// </summary>
        private DevExpress.Utils.ToolTipController ttc;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField Item5;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField Item1;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField Item2;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField Item4;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField Item6;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField Item9;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField Item3;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField Item8;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField layoutViewField_colId_1;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField layoutViewField_layoutViewColumn1_1;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField layoutViewField_layoutViewColumn1_2;
        /// <summary>
        /// Template card: the photo on the left, then name, tel, fax, mobile, email, web and
        /// address stacked at 22-pixel steps on the right.
        /// </summary>
        private DevExpress.XtraGrid.Views.Layout.LayoutViewCard layoutViewCard1;
        /// <summary>
        /// Each sub-menu holds its own filter state: Id is the selected value and Tag is the list
        /// of its check items.
        /// </summary>
        private DevExpress.XtraBars.BarSubItem bsType;
        private DevExpress.XtraBars.BarSubItem bsOriginType;
        private DevExpress.XtraBars.BarSubItem bsAreaType;
        private DevExpress.XtraBars.BarSubItem bsRank;
        /// <summary>
        /// Order-status choices: every customer, customers whose Id appears in Sales_Order_List,
        /// and customers whose Id does not.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem chkFlag1;
        private DevExpress.XtraBars.BarCheckItem chkFlag2;
        private DevExpress.XtraBars.BarCheckItem chkFlag3;
        /// <summary>
        /// Bound to TotalSalesPrice under the caption 总销售额, while TotalSalesPrice2 carries the
        /// caption 总利润.
        /// </summary>
        private DevExpress.XtraGrid.Columns.LayoutViewColumn colTotalSalesPrice;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField layoutViewField_layoutViewColumn1;
        private DevExpress.XtraGrid.Columns.LayoutViewColumn TotalSalesPrice2;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField layoutViewField_layoutViewColumn2;

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Exceptions thrown while disposing the components container are swallowed, so
				// base.Dispose still runs.
				if( components != null )
                {
                    try
                    {
                        components.Dispose();
                    }
                    catch
                    {
                    }
                }
			}
			// Runs on every call, including when disposing is false and the components are left
			// alone.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// 设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerCardForm));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.layoutView1 = new DevExpress.XtraGrid.Views.Layout.LayoutView();
            this.colAddress = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.Item5 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.colFax = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.Item1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.colMobile = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.Item2 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.colName = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.Item4 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.colTel = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.Item6 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.colPhoto = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.CustomerPhoto = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.Item9 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.colMail = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.Item3 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.colWeb = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.Item8 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.colId = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.layoutViewField_colId_1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.PostalCode = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.layoutViewField_layoutViewColumn1_1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.Description = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.layoutViewField_layoutViewColumn1_2 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.colTotalSalesPrice = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.layoutViewField_layoutViewColumn1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.TotalSalesPrice2 = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.layoutViewField_layoutViewColumn2 = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.layoutViewCard1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewCard();
            this.layoutViewField_colId = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.MainBar = new DevExpress.XtraBars.Bar();
            this.btnAdd = new DevExpress.XtraBars.BarButtonItem();
            this.btnEdit = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnBack = new DevExpress.XtraBars.BarButtonItem();
            this.btnNext = new DevExpress.XtraBars.BarButtonItem();
            this.btnRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.btnSaveLayout = new DevExpress.XtraBars.BarButtonItem();
            this.bsFind = new DevExpress.XtraBars.BarSubItem();
            this.chkFlag1 = new DevExpress.XtraBars.BarCheckItem();
            this.chkFlag2 = new DevExpress.XtraBars.BarCheckItem();
            this.chkFlag3 = new DevExpress.XtraBars.BarCheckItem();
            this.bsType = new DevExpress.XtraBars.BarSubItem();
            this.bsOriginType = new DevExpress.XtraBars.BarSubItem();
            this.bsAreaType = new DevExpress.XtraBars.BarSubItem();
            this.bsRank = new DevExpress.XtraBars.BarSubItem();
            this.btnPrint = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.SmallImages = new DevExpress.Utils.ImageCollection(this.components);
            this.btnAddContactRecord = new DevExpress.XtraBars.BarButtonItem();
            this.btnManageContactRecords = new DevExpress.XtraBars.BarButtonItem();
            this.layoutViewField_colRelationType = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.ttc = new DevExpress.Utils.ToolTipController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CustomerPhoto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_colId_1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn1_1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn1_2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_colId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmallImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_colRelationType)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Cursor = System.Windows.Forms.Cursors.Default;
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 26);
            this.gridControl1.MainView = this.layoutView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.CustomerPhoto});
            this.gridControl1.Size = new System.Drawing.Size(718, 469);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.layoutView1});
            this.gridControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridControl1_KeyDown);
            // 
            // layoutView1
            // 
            this.layoutView1.Appearance.Card.Options.UseTextOptions = true;
            this.layoutView1.Appearance.Card.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.layoutView1.Appearance.FieldCaption.Options.UseTextOptions = true;
            this.layoutView1.Appearance.FieldCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.layoutView1.CardCaptionFormat = "{5} [{0}/{1}]";
            this.layoutView1.CardMinSize = new System.Drawing.Size(308, 184);
            this.layoutView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.LayoutViewColumn[] {
            this.colAddress,
            this.colFax,
            this.colMobile,
            this.colName,
            this.colTel,
            this.colPhoto,
            this.colMail,
            this.colWeb,
            this.colId,
            this.PostalCode,
            this.Description,
            this.colTotalSalesPrice,
            this.TotalSalesPrice2});
            this.layoutView1.FieldCaptionFormat = "{0}";
            this.layoutView1.GridControl = this.gridControl1;
            this.layoutView1.HiddenItems.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutViewField_colId_1,
            this.layoutViewField_layoutViewColumn1_1,
            this.layoutViewField_layoutViewColumn1_2,
            this.layoutViewField_layoutViewColumn1,
            this.layoutViewField_layoutViewColumn2});
            this.layoutView1.Name = "layoutView1";
            this.layoutView1.OptionsBehavior.Editable = false;
            this.layoutView1.OptionsCarouselMode.BottomCardAlphaLevel = 0.2F;
            this.layoutView1.OptionsCarouselMode.PitchAngle = 1.13F;
            this.layoutView1.OptionsCustomization.AllowFilter = false;
            this.layoutView1.OptionsCustomization.AllowSort = false;
            this.layoutView1.OptionsItemText.AlignMode = DevExpress.XtraGrid.Views.Layout.FieldTextAlignMode.AutoSize;
            this.layoutView1.OptionsView.AllowHotTrackFields = false;
            this.layoutView1.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.AnimateAllContent;
            this.layoutView1.OptionsView.ShowCardLines = false;
            this.layoutView1.OptionsView.ViewMode = DevExpress.XtraGrid.Views.Layout.LayoutViewMode.Carousel;
            this.layoutView1.TemplateCard = this.layoutViewCard1;
            this.layoutView1.CardCollapsing += new DevExpress.XtraGrid.Views.Base.RowAllowEventHandler(this.layoutView1_CardCollapsing);
            // 
            // colAddress
            // 
            this.colAddress.Caption = "地址";
            this.colAddress.CustomizationCaption = "地址";
            this.colAddress.FieldName = "Address";
            this.colAddress.LayoutViewField = this.Item5;
            this.colAddress.Name = "colAddress";
            this.colAddress.OptionsColumn.AllowEdit = false;
            this.Item5.EditorPreferredWidth = 143;
            this.Item5.Location = new System.Drawing.Point(120, 132);
            this.Item5.Name = "Item5";
            this.Item5.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.Item5.Size = new System.Drawing.Size(178, 22);
            this.Item5.TextSize = new System.Drawing.Size(24, 13);
            this.Item5.TextToControlDistance = 5;
            // 
            // colFax
            // 
            this.colFax.Caption = "传真";
            this.colFax.CustomizationCaption = "传真";
            this.colFax.FieldName = "Fax";
            this.colFax.LayoutViewField = this.Item1;
            this.colFax.Name = "colFax";
            this.colFax.OptionsColumn.AllowEdit = false;
            this.Item1.EditorPreferredWidth = 143;
            this.Item1.Location = new System.Drawing.Point(120, 44);
            this.Item1.Name = "Item1";
            this.Item1.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.Item1.Size = new System.Drawing.Size(178, 22);
            this.Item1.TextSize = new System.Drawing.Size(24, 13);
            this.Item1.TextToControlDistance = 5;
            // 
            // colMobile
            // 
            this.colMobile.Caption = "手机";
            this.colMobile.CustomizationCaption = "手机";
            this.colMobile.FieldName = "Mobile";
            this.colMobile.LayoutViewField = this.Item2;
            this.colMobile.Name = "colMobile";
            this.colMobile.OptionsColumn.AllowEdit = false;
            this.Item2.EditorPreferredWidth = 143;
            this.Item2.Location = new System.Drawing.Point(120, 66);
            this.Item2.Name = "Item2";
            this.Item2.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.Item2.Size = new System.Drawing.Size(178, 22);
            this.Item2.TextSize = new System.Drawing.Size(24, 13);
            this.Item2.TextToControlDistance = 5;
            // 
            // colName
            // 
            this.colName.Caption = "名称";
            this.colName.CustomizationCaption = "名称";
            this.colName.FieldName = "Name";
            this.colName.LayoutViewField = this.Item4;
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.Item4.EditorPreferredWidth = 72;
            this.Item4.Location = new System.Drawing.Point(120, 0);
            this.Item4.Name = "Item4";
            this.Item4.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.Item4.Size = new System.Drawing.Size(178, 22);
            this.Item4.TextSize = new System.Drawing.Size(24, 13);
            this.Item4.TextToControlDistance = 5;
            // 
            // colTel
            // 
            this.colTel.Caption = "电话";
            this.colTel.CustomizationCaption = "家庭电话";
            this.colTel.FieldName = "Tel";
            this.colTel.LayoutViewField = this.Item6;
            this.colTel.Name = "colTel";
            this.colTel.OptionsColumn.AllowEdit = false;
            this.Item6.EditorPreferredWidth = 143;
            this.Item6.Location = new System.Drawing.Point(120, 22);
            this.Item6.Name = "Item6";
            this.Item6.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.Item6.Size = new System.Drawing.Size(178, 22);
            this.Item6.TextSize = new System.Drawing.Size(24, 13);
            this.Item6.TextToControlDistance = 5;
            // 
            // colPhoto
            // 
            this.colPhoto.AppearanceCell.Options.UseImage = true;
            this.colPhoto.Caption = "图片";
            this.colPhoto.ColumnEdit = this.CustomerPhoto;
            this.colPhoto.CustomizationCaption = "图片";
            this.colPhoto.FieldName = "Photo";
            this.colPhoto.LayoutViewField = this.Item9;
            this.colPhoto.Name = "colPhoto";
            this.colPhoto.OptionsColumn.AllowFocus = false;
            this.colPhoto.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPhoto.OptionsFilter.AllowFilter = false;
            this.colPhoto.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            // 
            // CustomerPhoto
            // 
            this.CustomerPhoto.AllowFocused = false;
            this.CustomerPhoto.Appearance.Options.UseImage = true;
            this.CustomerPhoto.Name = "CustomerPhoto";
            this.CustomerPhoto.PictureStoreMode = DevExpress.XtraEditors.Controls.PictureStoreMode.ByteArray;
            this.CustomerPhoto.ReadOnly = true;
            this.CustomerPhoto.ShowMenu = false;
            this.CustomerPhoto.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.Item9.EditorPreferredWidth = 114;
            this.Item9.Location = new System.Drawing.Point(0, 0);
            this.Item9.MaxSize = new System.Drawing.Size(120, 154);
            this.Item9.MinSize = new System.Drawing.Size(120, 154);
            this.Item9.Name = "Item9";
            this.Item9.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.Item9.Size = new System.Drawing.Size(120, 154);
            this.Item9.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.Item9.TextSize = new System.Drawing.Size(0, 0);
            this.Item9.TextToControlDistance = 0;
            this.Item9.TextVisible = false;
            // 
            // colMail
            // 
            this.colMail.Caption = "邮箱";
            this.colMail.CustomizationCaption = "邮箱";
            this.colMail.FieldName = "Email";
            this.colMail.LayoutViewField = this.Item3;
            this.colMail.Name = "colMail";
            this.colMail.OptionsColumn.AllowEdit = false;
            this.Item3.EditorPreferredWidth = 143;
            this.Item3.Location = new System.Drawing.Point(120, 88);
            this.Item3.Name = "Item3";
            this.Item3.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.Item3.Size = new System.Drawing.Size(178, 22);
            this.Item3.TextSize = new System.Drawing.Size(24, 13);
            this.Item3.TextToControlDistance = 5;
            // 
            // colWeb
            // 
            this.colWeb.Caption = "网站";
            this.colWeb.CustomizationCaption = "网站";
            this.colWeb.FieldName = "Web";
            this.colWeb.LayoutViewField = this.Item8;
            this.colWeb.Name = "colWeb";
            this.colWeb.OptionsColumn.AllowEdit = false;
            this.Item8.EditorPreferredWidth = 143;
            this.Item8.Location = new System.Drawing.Point(120, 110);
            this.Item8.Name = "Item8";
            this.Item8.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.Item8.Size = new System.Drawing.Size(178, 22);
            this.Item8.TextSize = new System.Drawing.Size(24, 13);
            this.Item8.TextToControlDistance = 5;
            // 
            // colId
            // 
            this.colId.Caption = "Id";
            this.colId.CustomizationCaption = "Id";
            this.colId.FieldName = "Id";
            this.colId.LayoutViewField = this.layoutViewField_colId_1;
            this.colId.Name = "colId";
            this.layoutViewField_colId_1.EditorPreferredWidth = 285;
            this.layoutViewField_colId_1.Location = new System.Drawing.Point(0, 0);
            this.layoutViewField_colId_1.Name = "layoutViewField_colId_1";
            this.layoutViewField_colId_1.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutViewField_colId_1.Size = new System.Drawing.Size(350, 154);
            this.layoutViewField_colId_1.TextSize = new System.Drawing.Size(10, 13);
            this.layoutViewField_colId_1.TextToControlDistance = 5;
            // 
            // PostalCode
            // 
            this.PostalCode.Caption = "邮编";
            this.PostalCode.FieldName = "PostalCode";
            this.PostalCode.LayoutViewField = this.layoutViewField_layoutViewColumn1_1;
            this.PostalCode.Name = "PostalCode";
            this.layoutViewField_layoutViewColumn1_1.EditorPreferredWidth = 10;
            this.layoutViewField_layoutViewColumn1_1.Location = new System.Drawing.Point(0, 0);
            this.layoutViewField_layoutViewColumn1_1.Name = "layoutViewField_layoutViewColumn1_1";
            this.layoutViewField_layoutViewColumn1_1.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutViewField_layoutViewColumn1_1.Size = new System.Drawing.Size(350, 154);
            this.layoutViewField_layoutViewColumn1_1.TextSize = new System.Drawing.Size(24, 13);
            this.layoutViewField_layoutViewColumn1_1.TextToControlDistance = 5;
            // 
            // Description
            // 
            this.Description.Caption = "备注";
            this.Description.FieldName = "Description";
            this.Description.LayoutViewField = this.layoutViewField_layoutViewColumn1_2;
            this.Description.Name = "Description";
            this.layoutViewField_layoutViewColumn1_2.EditorPreferredWidth = 10;
            this.layoutViewField_layoutViewColumn1_2.Location = new System.Drawing.Point(0, 0);
            this.layoutViewField_layoutViewColumn1_2.Name = "layoutViewField_layoutViewColumn1_2";
            this.layoutViewField_layoutViewColumn1_2.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutViewField_layoutViewColumn1_2.Size = new System.Drawing.Size(350, 154);
            this.layoutViewField_layoutViewColumn1_2.TextSize = new System.Drawing.Size(24, 13);
            this.layoutViewField_layoutViewColumn1_2.TextToControlDistance = 5;
            // 
            // colTotalSalesPrice
            // 
            this.colTotalSalesPrice.Caption = "总销售额";
            this.colTotalSalesPrice.FieldName = "TotalSalesPrice";
            this.colTotalSalesPrice.LayoutViewField = this.layoutViewField_layoutViewColumn1;
            this.colTotalSalesPrice.Name = "colTotalSalesPrice";
            this.layoutViewField_layoutViewColumn1.EditorPreferredWidth = 10;
            this.layoutViewField_layoutViewColumn1.Location = new System.Drawing.Point(0, 154);
            this.layoutViewField_layoutViewColumn1.Name = "layoutViewField_layoutViewColumn1";
            this.layoutViewField_layoutViewColumn1.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutViewField_layoutViewColumn1.Size = new System.Drawing.Size(298, 26);
            this.layoutViewField_layoutViewColumn1.TextSize = new System.Drawing.Size(24, 20);
            this.layoutViewField_layoutViewColumn1.TextToControlDistance = 5;
            // 
            // TotalSalesPrice2
            // 
            this.TotalSalesPrice2.Caption = "总利润";
            this.TotalSalesPrice2.FieldName = "TotalSalesPrice2";
            this.TotalSalesPrice2.LayoutViewField = this.layoutViewField_layoutViewColumn2;
            this.TotalSalesPrice2.Name = "TotalSalesPrice2";
            this.layoutViewField_layoutViewColumn2.EditorPreferredWidth = 10;
            this.layoutViewField_layoutViewColumn2.Location = new System.Drawing.Point(0, 154);
            this.layoutViewField_layoutViewColumn2.Name = "layoutViewField_layoutViewColumn2";
            this.layoutViewField_layoutViewColumn2.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutViewField_layoutViewColumn2.Size = new System.Drawing.Size(298, 52);
            this.layoutViewField_layoutViewColumn2.TextSize = new System.Drawing.Size(93, 20);
            this.layoutViewField_layoutViewColumn2.TextToControlDistance = 5;
            // 
            // layoutViewCard1
            // 
            this.layoutViewCard1.CustomizationFormText = "TemplateCard";
            this.layoutViewCard1.ExpandButtonLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.layoutViewCard1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.Item1,
            this.Item2,
            this.Item3,
            this.Item4,
            this.Item5,
            this.Item6,
            this.Item8,
            this.Item9});
            this.layoutViewCard1.Name = "layoutViewTemplateCard";
            this.layoutViewCard1.OptionsItemText.TextToControlDistance = 5;
            this.layoutViewCard1.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutViewCard1.Spacing = new DevExpress.XtraLayout.Utils.Padding(1, 1, 1, 1);
            this.layoutViewCard1.Text = "TemplateCard";
            this.layoutViewField_colId.EditorPreferredWidth = 10;
            this.layoutViewField_colId.Location = new System.Drawing.Point(0, 0);
            this.layoutViewField_colId.Name = "layoutViewField_colId";
            this.layoutViewField_colId.Size = new System.Drawing.Size(297, 313);
            this.layoutViewField_colId.TextSize = new System.Drawing.Size(10, 20);
            this.layoutViewField_colId.TextToControlDistance = 5;
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.MainBar});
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
            this.btnPrint,
            this.btnAddContactRecord,
            this.btnManageContactRecords,
            this.btnRefresh,
            this.btnBack,
            this.btnNext,
            this.bsFind,
            this.btnSaveLayout,
            this.bsType,
            this.bsOriginType,
            this.bsAreaType,
            this.bsRank,
            this.chkFlag1,
            this.chkFlag2,
            this.chkFlag3});
            this.barManager1.MaxItemId = 52;
            // 
            // MainBar
            // 
            this.MainBar.BarName = "Main menu";
            this.MainBar.DockCol = 0;
            this.MainBar.DockRow = 0;
            this.MainBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.MainBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnBack, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNext),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRefresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSaveLayout),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsFind),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPrint, true)});
            this.MainBar.OptionsBar.AllowQuickCustomization = false;
            this.MainBar.OptionsBar.DisableCustomization = true;
            this.MainBar.OptionsBar.MultiLine = true;
            this.MainBar.OptionsBar.UseWholeRow = true;
            this.MainBar.Text = "联系人菜单";
            // 
            // btnAdd
            // 
            this.btnAdd.Caption = "新增客户";
            this.btnAdd.Hint = "新增一个客户";
            this.btnAdd.Id = 16;
            this.btnAdd.ImageIndex = 0;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.btnAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAdd_ItemClick);
            // 
            // btnEdit
            // 
            this.btnEdit.Caption = "修改";
            this.btnEdit.Hint = "修改当前的客户资料";
            this.btnEdit.Id = 17;
            this.btnEdit.ImageIndex = 1;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.btnEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEdit_ItemClick);
            // 
            // btnDelete
            // 
            this.btnDelete.Caption = "删除";
            this.btnDelete.Hint = "删除当前客户";
            this.btnDelete.Id = 18;
            this.btnDelete.ImageIndex = 2;
            this.btnDelete.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Delete);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnBack
            // 
            this.btnBack.Caption = "上一个";
            this.btnBack.Enabled = false;
            this.btnBack.Hint = "查看上一个联系人";
            this.btnBack.Id = 32;
            this.btnBack.ImageIndex = 3;
            this.btnBack.Name = "btnBack";
            this.btnBack.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.btnBack.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnBack_ItemClick);
            // 
            // btnNext
            // 
            this.btnNext.Caption = "下一个";
            this.btnNext.Enabled = false;
            this.btnNext.Hint = "查看下一个联系人";
            this.btnNext.Id = 33;
            this.btnNext.ImageIndex = 4;
            this.btnNext.Name = "btnNext";
            this.btnNext.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.btnNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNext_ItemClick);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Caption = "刷新";
            this.btnRefresh.Hint = "刷新并显示全部联系人资料";
            this.btnRefresh.Id = 30;
            this.btnRefresh.ImageIndex = 5;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.btnRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRefresh_ItemClick);
            // 
            // btnSaveLayout
            // 
            this.btnSaveLayout.Caption = "保存布局";
            this.btnSaveLayout.Id = 40;
            this.btnSaveLayout.ImageIndex = 6;
            this.btnSaveLayout.Name = "btnSaveLayout";
            this.btnSaveLayout.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.btnSaveLayout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSaveLayout_ItemClick);
            // 
            // bsFind
            // 
            this.bsFind.Caption = "筛选";
            this.bsFind.Id = 34;
            this.bsFind.ImageIndex = 7;
            this.bsFind.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.chkFlag1),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkFlag2),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkFlag3),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsType, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsOriginType),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsAreaType),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsRank)});
            this.bsFind.Name = "bsFind";
            this.bsFind.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            // 
            // chkFlag1
            // 
            this.chkFlag1.Caption = "全部客户";
            this.chkFlag1.Id = 49;
            this.chkFlag1.ImageIndex = 9;
            this.chkFlag1.Name = "chkFlag1";
            this.chkFlag1.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chkFlag1_CheckedChanged);
            // 
            // chkFlag2
            // 
            this.chkFlag2.Caption = "订单客户";
            this.chkFlag2.Id = 50;
            this.chkFlag2.ImageIndex = 10;
            this.chkFlag2.Name = "chkFlag2";
            this.chkFlag2.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chkFlag2_CheckedChanged);
            // 
            // chkFlag3
            // 
            this.chkFlag3.Caption = "非订单客户";
            this.chkFlag3.Id = 51;
            this.chkFlag3.ImageIndex = 11;
            this.chkFlag3.Name = "chkFlag3";
            this.chkFlag3.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chkFlag3_CheckedChanged);
            // 
            // bsType
            // 
            this.bsType.Caption = "按类型筛选";
            this.bsType.Id = 43;
            this.bsType.Name = "bsType";
            // 
            // bsOriginType
            // 
            this.bsOriginType.Caption = "按来源筛选";
            this.bsOriginType.Id = 44;
            this.bsOriginType.Name = "bsOriginType";
            // 
            // bsAreaType
            // 
            this.bsAreaType.Caption = "按区域筛选";
            this.bsAreaType.Id = 45;
            this.bsAreaType.Name = "bsAreaType";
            // 
            // bsRank
            // 
            this.bsRank.Caption = "按得分筛选";
            this.bsRank.Id = 46;
            this.bsRank.Name = "bsRank";
            // 
            // btnPrint
            // 
            this.btnPrint.Caption = "打印";
            this.btnPrint.Hint = "打印联系人资料";
            this.btnPrint.Id = 20;
            this.btnPrint.ImageIndex = 8;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.btnPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPrint_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(718, 26);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 495);
            this.barDockControlBottom.Size = new System.Drawing.Size(718, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 26);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 469);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(718, 26);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 469);
            // 
            // SmallImages
            // 
            this.SmallImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("SmallImages.ImageStream")));
            // 
            // btnAddContactRecord
            // 
            this.btnAddContactRecord.Caption = "增加一个联系记录";
            this.btnAddContactRecord.Id = 28;
            this.btnAddContactRecord.Name = "btnAddContactRecord";
            // 
            // btnManageContactRecords
            // 
            this.btnManageContactRecords.Caption = "管理联系记录";
            this.btnManageContactRecords.Id = 29;
            this.btnManageContactRecords.Name = "btnManageContactRecords";
            // 
            // layoutViewField_colRelationType
            // 
            this.layoutViewField_colRelationType.EditorPreferredWidth = 10;
            this.layoutViewField_colRelationType.Location = new System.Drawing.Point(0, 0);
            this.layoutViewField_colRelationType.Name = "layoutViewField_colRelationType";
            this.layoutViewField_colRelationType.Size = new System.Drawing.Size(309, 355);
            this.layoutViewField_colRelationType.TextSize = new System.Drawing.Size(0, 20);
            this.layoutViewField_colRelationType.TextToControlDistance = 5;
            // 
            // ttc
            // 
            this.ttc.AutoPopDelay = 3000;
            this.ttc.Rounded = true;
            this.ttc.ShowBeak = true;
            // 
            // CustomerCardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(718, 495);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "CustomerCardForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "客户名片视图";
            this.Load += new System.EventHandler(this.CustomerCardForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CustomerCardForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CustomerPhoto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Item8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_colId_1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn1_1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn1_2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_layoutViewColumn2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_colId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmallImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_colRelationType)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        public CustomerCardForm()
        {
            // Only builds the controls. Data and filter menus are loaded in the Load handler.
            InitializeComponent();
        }

        /// <summary>
        /// Filter menus are built before the first bind because BindGrid reads the Id values that
        /// SetFilterMenu resets to their "no filter" values (0, or -1 for rank). The saved layout
        /// is restored only after the grid has data and columns, and only if the file exists, so a
        /// first run keeps the designer layout.
        /// </summary>
        private void CustomerCardForm_Load(object sender, EventArgs e)
        {
            SetFilterMenu();

            // An empty filter argument leaves the query to the menu state alone.
            BindGrid("");

            if (System.IO.File.Exists(LayoutFile))
            {
                layoutView1.RestoreLayoutFromXml(LayoutFile);
            }
        }

        /// <summary>
        /// Builds the WHERE clause from the menu state and rebinds the grid. The filter argument
        /// can carry an extra condition; each clause is joined with " And " only when something
        /// precedes it. For example, with "订单客户" checked, type 3 and rank 0, the query is "SELECT
        /// Top 100 * From Customer_List Where Id In (Select CustomerId From Sales_Order_List) And
        /// Type=3 And Rank=0". At most 100 customers are ever loaded.
        /// </summary>
        private void BindGrid(string filter)
        {
            // The base select caps the result at 100 rows, and any WHERE clause is appended after
            // it.
            string query = "SELECT Top 100 * From Customer_List";

            // With "全部客户" unchecked and neither other flag checked, no order-status clause is
            // added, so this acts like showing all customers. If both were checked, flag 2 would
            // win.
            if (!chkFlag1.Checked)
            {
                if (chkFlag2.Checked)
                {
                    if (filter != "") filter += " And ";
                    filter += "Id In (Select CustomerId From Sales_Order_List)";
                }
                else if (chkFlag3.Checked)
                {
                    if (filter != "") filter += " And ";
                    filter += "Id Not In (Select CustomerId From Sales_Order_List)";
                }
            }

            // Each filter sub-menu stores its selected value in its own bar item Id. A value of 0
            // means no type, source or region filter, so a table row whose Id is 0 can never be
            // filtered on.
            if (this.bsType.Id != 0)
            {
                if (filter != "") filter += " And ";
                // The Id is appended as a bare number, without quotes.
                filter += "Type=" + this.bsType.Id;
            }

            if (this.bsOriginType.Id != 0)
            {
                if (filter != "") filter += " And ";
                filter += "OriginType=" + this.bsOriginType.Id;
            }

            if (this.bsAreaType.Id != 0)
            {
                if (filter != "") filter += " And ";
                filter += "AreaType=" + this.bsAreaType.Id;
            }

            // Rank uses -1 as "no filter" because 0 is a real score from the 0–10 menu.
            if (this.bsRank.Id >= 0)
            {
                if (filter != "") filter += " And ";
                filter += "Rank=" + this.bsRank.Id;
            }

            // With no clause at all, the query stays the plain Top 100 select.
            if (filter != "") query += " Where " + filter;

            // The new table replaces the data source, so rows patched in by add or edit since the
            // last bind give way to fresh query results.
            DataTable dt = AppObjects.AccessDB.GetDataTable("Customer_List", query);

            gridControl1.DataSource = dt;
            // Carousel card count follows the row count so every loaded customer appears in the
            // carousel.
            layoutView1.OptionsCarouselMode.CardCount = dt.Rows.Count;

            // The row count and focus change with new data, so the button states are recomputed.
            SetButtons();
        }

        /// <summary>
        /// Edit and delete need at least one card. Next needs a card after the focused one, as Back
        /// needs one before it.
        /// </summary>
        private void SetButtons()
        {
            btnDelete.Enabled = (layoutView1.RowCount > 0);
            btnEdit.Enabled = (layoutView1.RowCount > 0);

            // IsFirstRow and IsLastRow refer to the focused card.
            btnBack.Enabled = (!layoutView1.IsFirstRow);
            btnNext.Enabled = (!layoutView1.IsLastRow);
        }

        #region 菜单处理

        /// <summary>
        /// Fills the four filter sub-menus. Each sub-menu's Tag keeps the list of its check items
        /// so the click handlers can uncheck the others and make the items behave as a single
        /// choice.
        /// </summary>
        private void SetFilterMenu()
        {
            // One reader variable serves all three lookup queries, and each reader is closed
            // before the next one opens.
            OleDbDataReader dr;
            DevExpress.XtraBars.BarCheckItem menu;

            // Images cycle through indexes 12 to 16. The fifth item gets 16, and the sixth starts
            // again at 12.
            int imageIndex = 12;

            // Each Customer_Type row needs Name for the caption and Id for the filter value.
            dr = AppObjects.AccessDB.GetDataReader("Select * From Customer_Type");
            ArrayList list = new ArrayList();
            while (dr.Read())
            {
                menu = new DevExpress.XtraBars.BarCheckItem();
                menu.Caption = dr["Name"].ToString();
                // The Id is stored boxed from the reader. The click handlers unbox it with (int),
                // so the Id columns of the lookup tables must be 32-bit integers or the cast
                // throws.
                menu.Tag = dr["Id"];
                menu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CheckMenu_TypeItemClick);
                menu.ImageIndex = imageIndex;
                imageIndex++;
                if (imageIndex > 16) imageIndex = 12;
                // AddItem shows the item in the sub-menu. The parallel list is what the click
                // handler walks to uncheck the others.
                bsType.AddItem(menu);
                list.Add(menu);
            }
            dr.Close();
            bsType.Tag = list;
            bsType.Id = 0;

            // Each menu restarts the image cycle, so its first item always shows image 12.
            imageIndex = 12;

            // Customer_OriginType supplies the source menu, whose Id values feed the OriginType
            // clause.
            dr = AppObjects.AccessDB.GetDataReader("Select * From Customer_OriginType");
            list = new ArrayList();
            while (dr.Read())
            {
                menu = new DevExpress.XtraBars.BarCheckItem();
                menu.Caption = dr["Name"].ToString();
                menu.Tag = dr["Id"];
                menu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CheckMenu_OriginTypeItemClick);
                menu.ImageIndex = imageIndex;
                imageIndex++;
                if (imageIndex > 16) imageIndex = 12;
                bsOriginType.AddItem(menu);
                list.Add(menu);
            }
            dr.Close();
            bsOriginType.Tag = list;
            bsOriginType.Id = 0;


            imageIndex = 12;
            // Customer_AreaType is read the same way, and its Id values become AreaType filter
            // values.
            dr = AppObjects.AccessDB.GetDataReader("Select * From Customer_AreaType");
            list = new ArrayList();
            while (dr.Read())
            {
                menu = new DevExpress.XtraBars.BarCheckItem();
                menu.Caption = dr["Name"].ToString();
                menu.Tag = dr["Id"];
                menu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CheckMenu_AreaTypeItemClick);
                menu.ImageIndex = imageIndex;
                imageIndex++;
                if (imageIndex > 16) imageIndex = 12;
                bsAreaType.AddItem(menu);
                list.Add(menu);
            }
            dr.Close();
            bsAreaType.Tag = list;
            bsAreaType.Id = 0;


            imageIndex = 12;
            list = new ArrayList();
            // Scores run from 0 to 10 inclusive, which gives eleven items. Each item's Tag is the
            // score itself.
            for (int i = 0; i <= 10; i++)
            {
                menu = new DevExpress.XtraBars.BarCheckItem();
                menu.Caption = i.ToString();
                // Tag holds a boxed int, so the (int) unbox in CheckMenu_RankItemClick always
                // succeeds.
                menu.Tag = i;
                menu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CheckMenu_RankItemClick);
                menu.ImageIndex = imageIndex;
                imageIndex++;
                if (imageIndex > 16) imageIndex = 12;
                bsRank.AddItem(menu);
                list.Add(menu);
            }
            dr.Close();
            bsRank.Tag = list;
            bsRank.Id = -1;
        }

        /// <summary>
        /// Turns the type check items into a single choice: checking one unchecks the rest, and
        /// unchecking the current one clears the filter back to 0. Any change rebinds the grid.
        /// </summary>
        private void CheckMenu_TypeItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DevExpress.XtraBars.BarCheckItem menu = (DevExpress.XtraBars.BarCheckItem)e.Item;
            if (menu.Checked)
            {
                ArrayList list = (ArrayList)bsType.Tag;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != menu)
                    {
                        ((DevExpress.XtraBars.BarCheckItem)list[i]).Checked = false;
                    }
                }
                // For example, clicking the item whose Tag is 3 sets bsType.Id to 3, and BindGrid
                // then adds Type=3.
                bsType.Id = (int)menu.Tag;
            }
            else
                bsType.Id = 0;

            BindGrid("");
        }

        /// <summary>
        /// Same single-choice pattern for sources. It writes bsOriginType.Id and falls back to 0
        /// when the item is unchecked.
        /// </summary>
        private void CheckMenu_OriginTypeItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DevExpress.XtraBars.BarCheckItem menu = (DevExpress.XtraBars.BarCheckItem)e.Item;
            if (menu.Checked)
            {
                ArrayList list = (ArrayList)bsOriginType.Tag;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != menu)
                    {
                        ((DevExpress.XtraBars.BarCheckItem)list[i]).Checked = false;
                    }
                }
                bsOriginType.Id = (int)menu.Tag;
            }
            else
                bsOriginType.Id = 0;

            BindGrid("");
        }

        /// <summary>
        /// Same pattern for regions. It writes bsAreaType.Id and falls back to 0 when unchecked.
        /// </summary>
        private void CheckMenu_AreaTypeItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DevExpress.XtraBars.BarCheckItem menu = (DevExpress.XtraBars.BarCheckItem)e.Item;
            if (menu.Checked)
            {
                ArrayList list = (ArrayList)bsAreaType.Tag;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != menu)
                    {
                        ((DevExpress.XtraBars.BarCheckItem)list[i]).Checked = false;
                    }
                }
                bsAreaType.Id = (int)menu.Tag;
            }
            else
                bsAreaType.Id = 0;

            BindGrid("");
        }

        /// <summary>
        /// Same single-choice rule as the type menu, but clearing resets to -1 because 0 is a valid
        /// score.
        /// </summary>
        private void CheckMenu_RankItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DevExpress.XtraBars.BarCheckItem menu = (DevExpress.XtraBars.BarCheckItem)e.Item;
            if (menu.Checked)
            {
                ArrayList list = (ArrayList)bsRank.Tag;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != menu)
                    {
                        ((DevExpress.XtraBars.BarCheckItem)list[i]).Checked = false;
                    }
                }
                // Clicking "0" sets Id to 0, which still yields Rank=0 because BindGrid tests for
                // >= 0.
                bsRank.Id = (int)menu.Tag;
            }
            else
                bsRank.Id = -1;


            BindGrid("");
        }


        /// <summary>
        /// Previews the whole grid, so the printout covers only the loaded cards, at most 100,
        /// under the current filters.
        /// </summary>
        private void btnPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            bool confirm = true;

            // More than 30 cards triggers a confirmation before preview, since building the
            // preview for many cards is slow.
            if (layoutView1.RowCount > 30)
            {
                confirm = Tools.ShowConfirm("因为当前显示的客户数量较多，因此在打印预览时可能会有点慢（建议您筛选需要的客户），确定要继续吗？");
            }

            // Declining the confirmation skips the preview entirely.
            if (confirm)
            {
                // BeforeWork and AfterWork bracket the preview. Preview is skipped silently when
                // the printing library is unavailable.
                Tools.BeforeWork();
                if (DevExpress.XtraPrinting.PrintHelper.IsPrintingAvailable)
                    DevExpress.XtraPrinting.PrintHelper.ShowPreview(gridControl1);
                Tools.AfterWork();
            }
        }


        #endregion 菜单处理

        #region 功能按钮事件处理

        /// <summary>
        /// The dialog saves the new customer itself. The largest Id in Customer_List is taken to be
        /// that new record, and its row is fetched into the bound table so the grid shows it
        /// without a full rebind. The new row can fall outside the current filters until the next
        /// refresh.
        /// </summary>
        private void btnAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CustomerInfoForm frm = new CustomerInfoForm();
            // Id 0 is what this form passes for a new customer; edit passes the focused card's Id
            // instead.
            frm.Id = 0;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // The cast relies on BindGrid having set a DataTable as the data source.
                DataTable t = (DataTable)gridControl1.DataSource;
                DataRow r = t.NewRow();

                // The (int) cast unboxes, so GetMaxValue must return a boxed Int32 here.
                int newId = (int)AppObjects.AccessDB.GetMaxValue("Customer_List", "Id");
                SqlRecord rec = new SqlRecord("Customer_List", newId);
                string query = "SELECT * From Customer_List Where Id=" + newId;
                // FetchRow receives the new row together with a query for newId, and the row joins
                // the table only afterwards.
                rec.FetchRow(r, query);
                t.Rows.Add(r);

                layoutView1.RefreshData();
                // Moves to the newly added card, which is last in the bound table.
                layoutView1.MoveLast();
                SetButtons();
            }

            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // whatever the result.
            frm.Dispose();
            frm = null;
        }

        private void btnEdit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Nothing happens when no card is selected.
            if (layoutView1.SelectedRowsCount == 0) return;

            // The (int) unbox needs the Id column to hold Int32 values.
            int i = (int)layoutView1.GetFocusedRowCellValue("Id");
            CustomerInfoForm frm = new CustomerInfoForm();
            frm.Id = i;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                DataTable t = (DataTable)gridControl1.DataSource;

                // The edited customer is expected to still be in the bound table. Its row is
                // refreshed in place from the database after the dialog saves.
                DataRow[] rows = t.Select("Id=" + i);
                DataRow r = rows[0];

                SqlRecord rec = new SqlRecord("Customer_List", i);
                string query = "SELECT * From Customer_List Where Id=" + i;
                rec.FetchRow(r, query);

                // RefreshData makes the view redraw the patched row.
                layoutView1.RefreshData();
            }

            frm.Dispose();
            frm = null;
        }



        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Without a selected card there is no Id to delete, so nothing happens.
            if (layoutView1.SelectedRowsCount == 0) return;

            // As in edit, the Id comes from the focused card, while the handle below comes from
            // the first selected row.
            int i = (int)layoutView1.GetFocusedRowCellValue("Id");
            // The row handle is taken before the delete, because the grid row is removed after the
            // database record.
            int rowHandle = layoutView1.GetSelectedRows()[0];

            SqlRecord rec = new SqlRecord("Customer_List", i);

            // The record is loaded first so the confirmation can show the customer name. Declining
            // leaves both the database and the grid unchanged.
            if (Tools.ShowConfirm("您确定要删除该客户吗？客户名称：" + rec["Name"].ToString()))
            {
                rec.Delete();

                // The card is removed only after rec.Delete returns, so an exception from the
                // delete leaves the card shown.
                layoutView1.DeleteRow(rowHandle);
                layoutView1.RefreshData();

                if (rowHandle == 1)
                {
                    layoutView1.MoveFirst();
                }

                // The row count and position have changed, so Edit, Delete, Back and Next are
                // recomputed.
                SetButtons();
            }
        }
        #endregion 功能按钮事件处理


        #region 卡片浏览处理

        /// <summary>
        /// Collapsing a card is cancelled, and the collapse button opens the edit dialog for the
        /// card instead.
        /// </summary>
        private void layoutView1_CardCollapsing(object sender, DevExpress.XtraGrid.Views.Base.RowAllowEventArgs e)
        {
            btnEdit.PerformClick();
            e.Allow = false;
        }

        private void btnRefresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Rebinding rereads the database with the current filters and drops any local patches.
            BindGrid("");

        }

        /// <summary>
        /// Moving back always leaves a next card, so Next is re-enabled. Back turns off once the
        /// first card is reached.
        /// </summary>
        private void btnBack_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            btnNext.Enabled = true;

            layoutView1.MoveBy(-1);

            if (layoutView1.IsFirstRow)
                btnBack.Enabled = false;
        }

        /// <summary>
        /// Mirror of Back: Back is re-enabled, and Next turns off on the last card.
        /// </summary>
        private void btnNext_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            btnBack.Enabled = true;

            layoutView1.MoveBy(1);

            if (layoutView1.IsLastRow)
                btnNext.Enabled = false;
        }
        #endregion

        #region 重设

        private void CustomerCardForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            base.Dispose();
        }

        #endregion
        #region 保存布局

        /// <summary>
        /// The layout file lives in the Data folder beside the running program. It is written by
        /// the save button and read on load.
        /// </summary>
        private string LayoutFile
        {
            get
            {
                // Plain concatenation works here because CurrentProcessDirectory always ends with
                // a separator.
                return BraraTia.Utils.FileHelper.CurrentProcessDirectory + @"Data\CustomerCardLayout.xml";
            }
        }

        private void btnSaveLayout_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Writes the current view layout, including the card arrangement, to LayoutFile.
            layoutView1.SaveLayoutToXml(LayoutFile);

            // A tooltip on the grid confirms the save instead of a modal message.
            ToolTipControllerShowEventArgs args = Tools.CreateShowArgs(ttc, "客户视图的布局和配置已保存");
            // The hint is anchored to gridControl1, and its text is built by Tools.CreateShowArgs.
            ttc.ShowHint(args, gridControl1);
        }

        #endregion

        /// <summary>
        /// The three order-status items act as a single choice. Checking one clears the other two
        /// before rebinding.
        /// </summary>
        private void chkFlag1_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (chkFlag1.Checked)
            {
                chkFlag2.Checked = false;
                chkFlag3.Checked = false;
            }
            // Rebinds on every change, unchecking included.
            BindGrid("");
        }

        private void chkFlag2_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (chkFlag2.Checked)
            {
                chkFlag1.Checked = false;
                chkFlag3.Checked = false;
            }
            BindGrid("");
        }

        private void chkFlag3_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (chkFlag3.Checked)
            {
                chkFlag1.Checked = false;
                chkFlag2.Checked = false;
            }
            BindGrid("");
        }

        /// <summary>
        /// The Delete key deletes the current card only while the delete button is enabled, that
        /// is, while at least one card is shown.
        /// </summary>
        private void gridControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Delete
                && btnDelete.Enabled)
            {
                // PerformClick runs btnDelete_ItemClick, including its confirmation prompt.
                btnDelete.PerformClick();
            }
        }
    }
}
