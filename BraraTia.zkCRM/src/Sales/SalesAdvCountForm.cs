/*
 * Builds comparison tables of customer counts and sales sums over time slices, shows them in a
 * grid, and draws them as a bar chart. A nav bar click passes a "Category|Mode" tag to
 * BindControls. It fills the data-type pickers and the submenu, shows the matching input panel,
 * and stores the choice in the Category, Mode and CustomerCategory fields. btnStart_ItemClick
 * calls GetCountTable1 or GetCountTable2. Each turns the panel inputs into one date filter per
 * slice, runs one scalar query per slice, and adds growth rows. The finished table feeds DrawChart
 * and the grid, and only then are export and print enabled.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace BraraTia.zkCRM.Sales
{
	/// <summary>
	/// Compares category totals across time slices. Mode 1 pairs each slice of the current period
	/// with the matching slice of an earlier period. Mode 2 splits a date range into consecutive
	/// slices and compares each slice with the one before it. The nav bar item's tag selects both
	/// the category and the mode.
	/// </summary>
	public class SalesAdvCountForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Container created first in InitializeComponent. barManager1 and SmallImages are built
		/// with it as owner, so Dispose releases them through it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraEditors.SplitterControl splitterControl1;
		private DevExpress.XtraNavBar.NavBarControl navBarControl1;
		private DevExpress.XtraNavBar.NavBarGroup navBarGroup1;
		private DevExpress.XtraNavBar.NavBarItem navBarItem1;
		private DevExpress.XtraNavBar.NavBarItem navBarItem2;
		private DevExpress.XtraNavBar.NavBarItem navBarItem3;
		private DevExpress.XtraNavBar.NavBarItem navBarItem4;
		private DevExpress.XtraNavBar.NavBarGroup navBarGroup2;
		private DevExpress.XtraNavBar.NavBarItem navBarItem8;
		private DevExpress.XtraNavBar.NavBarItem navBarItem9;
		private DevExpress.XtraNavBar.NavBarItem navBarItem10;
		private DevExpress.XtraNavBar.NavBarItem navBarItem6;
		private DevExpress.XtraNavBar.NavBarItem navBarItem7;
		private DevExpress.XtraNavBar.NavBarItem navBarItem11;
		private DevExpress.XtraNavBar.NavBarItem navBarItem12;
		private DevExpress.XtraNavBar.NavBarItem navBarItem13;
		private DevExpress.XtraNavBar.NavBarItem navBarItem5;
		private DevExpress.Utils.ImageCollection SmallImages;
		/// <summary>
		/// Starts disabled in the designer. btnStart_ItemClick enables it only after a table with
		/// data has been bound to the grid.
		/// </summary>
		private DevExpress.XtraBars.BarButtonItem btnExport;
		private DevExpress.XtraEditors.PictureEdit pictureEdit1;
		/// <summary>
		/// Fills the area right of the splitter. It stacks panelControl1, panelControl2 and
		/// gridControl1 at the top, and chartControl1 takes the remaining space.
		/// </summary>
		private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
		/// <summary>
		/// Input panel for mode 1. BindControls toggles its Visible flag against panelControl2, so
		/// exactly one of the two is shown after each binding.
		/// </summary>
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.LabelControl lblSubTitle1;
		private DevExpress.XtraEditors.LabelControl lblTitle1;
		/// <summary>
		/// Checked list of classification values for mode 1. Its checked Values become the In (...)
		/// list in GetCountTable1.
		/// </summary>
		private DevExpress.XtraEditors.CheckedComboBoxEdit chkDataType1;
		/// <summary>
		/// Has no designer items. ddlHistoryType_SelectedIndexChanged refills it, so its choices
		/// always depend on the selected history stage.
		/// </summary>
		private DevExpress.XtraEditors.ImageComboBoxEdit ddlTimeUnit1;
		/// <summary>
		/// Selected index 0 to 3 picks year, quarter, month or week as the pair of periods.
		/// GetCountTable1 branches on this index, not on the item values.
		/// </summary>
		private DevExpress.XtraEditors.ImageComboBoxEdit ddlHistoryType;
		/// <summary>
		/// Anchor date for mode 1. Both the current period and the earlier one are worked out from
		/// this date.
		/// </summary>
		private DevExpress.XtraEditors.DateEdit CurrentDate;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraGrid.GridControl gridControl1;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraBars.BarButtonItem btnStart;
		/// <summary>
		/// Submenu that BindControls and BindCustomerType rebuild on every nav change. It holds the
		/// classification choices for customers, or a single fixed product entry.
		/// </summary>
		private DevExpress.XtraBars.BarSubItem bsSubType;
		private DevExpress.XtraBars.BarButtonItem btnPrint;
		/// <summary>
		/// Input panel for mode 2. It is hidden in the designer and shown only when a tag with mode
		/// 2 is bound.
		/// </summary>
		private DevExpress.XtraEditors.PanelControl panelControl2;
		private DevExpress.XtraEditors.PictureEdit pictureEdit2;
		private DevExpress.XtraEditors.LabelControl lblTitle2;
		private DevExpress.XtraEditors.LabelControl lblSubTitle2;
		private DevExpress.XtraEditors.CheckedComboBoxEdit chkDataType2;
		private DevExpress.XtraEditors.ImageComboBoxEdit ddlTimeUnit2;
		private DevExpress.XtraEditors.DateEdit Date2;
		/// <summary>
		/// Start of the mode 2 range. GetCountTable2 requires it to be earlier than Date2 and to
		/// leave room for at least two slices of the chosen unit.
		/// </summary>
		private DevExpress.XtraEditors.DateEdit Date1;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		/// <summary>
		/// Filled by Tools.DrawChart from the result table in DrawChart. Until the first successful
		/// run it has no series.
		/// </summary>
		private DevExpress.XtraCharts.ChartControl chartControl1;

		/// <summary>
		/// Releases the components container, and with it the bar manager and image collection it
		/// owns, before the base form disposes its child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SalesAdvCountForm));
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnStart = new DevExpress.XtraBars.BarButtonItem();
			this.bsSubType = new DevExpress.XtraBars.BarSubItem();
			this.btnExport = new DevExpress.XtraBars.BarButtonItem();
			this.btnPrint = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.SmallImages = new DevExpress.Utils.ImageCollection(this.components);
			this.navBarControl1 = new DevExpress.XtraNavBar.NavBarControl();
			this.navBarGroup1 = new DevExpress.XtraNavBar.NavBarGroup();
			this.navBarItem1 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItem2 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItem3 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItem4 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItem5 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarGroup2 = new DevExpress.XtraNavBar.NavBarGroup();
			this.navBarItem6 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItem7 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItem11 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItem12 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItem13 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItem8 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItem9 = new DevExpress.XtraNavBar.NavBarItem();
			this.navBarItem10 = new DevExpress.XtraNavBar.NavBarItem();
			this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
			this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
			this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
			this.chartControl1 = new DevExpress.XtraCharts.ChartControl();
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
			this.chkDataType2 = new DevExpress.XtraEditors.CheckedComboBoxEdit();
			this.pictureEdit2 = new DevExpress.XtraEditors.PictureEdit();
			this.lblTitle2 = new DevExpress.XtraEditors.LabelControl();
			this.ddlTimeUnit2 = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.lblSubTitle2 = new DevExpress.XtraEditors.LabelControl();
			this.Date2 = new DevExpress.XtraEditors.DateEdit();
			this.Date1 = new DevExpress.XtraEditors.DateEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.chkDataType1 = new DevExpress.XtraEditors.CheckedComboBoxEdit();
			this.ddlTimeUnit1 = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.ddlHistoryType = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.CurrentDate = new DevExpress.XtraEditors.DateEdit();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.lblSubTitle1 = new DevExpress.XtraEditors.LabelControl();
			this.lblTitle1 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SmallImages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
			this.xtraScrollableControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chartControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
			this.panelControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkDataType2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureEdit2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ddlTimeUnit2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Date2.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Date2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Date1.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Date1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkDataType1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ddlTimeUnit1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ddlHistoryType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CurrentDate.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CurrentDate.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
																			 this.bar1});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Images = this.SmallImages;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
																				  this.btnExport,
																				  this.btnStart,
																				  this.bsSubType,
																				  this.btnPrint});
			this.barManager1.MaxItemId = 4;
			// 
			// bar1
			// 
			this.bar1.BarName = "Main menu";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.btnStart),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.bsSubType),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.btnExport, true),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.btnPrint)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Main menu";
			// 
			// btnStart
			// 
			this.btnStart.Caption = "开始分析";
			this.btnStart.Id = 1;
			this.btnStart.ImageIndex = 2;
			this.btnStart.Name = "btnStart";
			this.btnStart.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.btnStart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnStart_ItemClick);
			// 
			// bsSubType
			// 
			this.bsSubType.Caption = "选择数据分类";
			this.bsSubType.Id = 2;
			this.bsSubType.ImageIndex = 3;
			this.bsSubType.Name = "bsSubType";
			this.bsSubType.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			// 
			// btnExport
			// 
			this.btnExport.Caption = "导出分析表";
			this.btnExport.Enabled = false;
			this.btnExport.Id = 0;
			this.btnExport.ImageIndex = 4;
			this.btnExport.Name = "btnExport";
			this.btnExport.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.btnExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExport_ItemClick);
			// 
			// btnPrint
			// 
			this.btnPrint.Caption = "打印图表";
			this.btnPrint.Enabled = false;
			this.btnPrint.Id = 3;
			this.btnPrint.ImageIndex = 5;
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.btnPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPrint_ItemClick);
			// 
			// SmallImages
			// 
			this.SmallImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("SmallImages.ImageStream")));
			// 
			// navBarControl1
			// 
			this.navBarControl1.ActiveGroup = this.navBarGroup1;
			this.navBarControl1.AllowSelectedLink = true;
			this.navBarControl1.ContentButtonHint = null;
			this.navBarControl1.Dock = System.Windows.Forms.DockStyle.Left;
			this.navBarControl1.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
																							this.navBarGroup1,
																							this.navBarGroup2});
			this.navBarControl1.Items.AddRange(new DevExpress.XtraNavBar.NavBarItem[] {
																						  this.navBarItem1,
																						  this.navBarItem2,
																						  this.navBarItem3,
																						  this.navBarItem8,
																						  this.navBarItem9,
																						  this.navBarItem10,
																						  this.navBarItem4,
																						  this.navBarItem5,
																						  this.navBarItem6,
																						  this.navBarItem7,
																						  this.navBarItem11,
																						  this.navBarItem12,
																						  this.navBarItem13});
			this.navBarControl1.Location = new System.Drawing.Point(0, 26);
			this.navBarControl1.Name = "navBarControl1";
			this.navBarControl1.OptionsNavPane.ExpandedWidth = 165;
			this.navBarControl1.PaintStyleKind = DevExpress.XtraNavBar.NavBarViewKind.NavigationPane;
			this.navBarControl1.Size = new System.Drawing.Size(183, 473);
			this.navBarControl1.SmallImages = this.SmallImages;
			this.navBarControl1.TabIndex = 0;
			this.navBarControl1.Text = "navBarControl1";
			// 
			// navBarGroup1
			// 
			this.navBarGroup1.Caption = "同比分析";
			this.navBarGroup1.Expanded = true;
			this.navBarGroup1.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
																								new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItem1),
																								new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItem2),
																								new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItem3),
																								new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItem4),
																								new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItem5)});
			this.navBarGroup1.Name = "navBarGroup1";
			this.navBarGroup1.SelectedLinkIndex = 0;
			this.navBarGroup1.SmallImage = ((System.Drawing.Image)(resources.GetObject("navBarGroup1.SmallImage")));
			// 
			// navBarItem1
			// 
			this.navBarItem1.Caption = "新增客户同比分析";
			this.navBarItem1.Name = "navBarItem1";
			this.navBarItem1.SmallImageIndex = 0;
			this.navBarItem1.Tag = "1|1";
			this.navBarItem1.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItem_LinkClicked);
			// 
			// navBarItem2
			// 
			this.navBarItem2.Caption = "销售额同比分析";
			this.navBarItem2.Name = "navBarItem2";
			this.navBarItem2.SmallImageIndex = 0;
			this.navBarItem2.Tag = "2|1";
			this.navBarItem2.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItem_LinkClicked);
			// 
			// navBarItem3
			// 
			this.navBarItem3.Caption = "毛利润同比分析";
			this.navBarItem3.Name = "navBarItem3";
			this.navBarItem3.SmallImageIndex = 0;
			this.navBarItem3.Tag = "3|1";
			this.navBarItem3.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItem_LinkClicked);
			// 
			// navBarItem4
			// 
			this.navBarItem4.Caption = "销售成本同比分析";
			this.navBarItem4.Name = "navBarItem4";
			this.navBarItem4.SmallImageIndex = 0;
			this.navBarItem4.Tag = "4|1";
			this.navBarItem4.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItem_LinkClicked);
			// 
			// navBarItem5
			// 
			this.navBarItem5.Caption = "产品销量同比分析";
			this.navBarItem5.Name = "navBarItem5";
			this.navBarItem5.SmallImageIndex = 0;
			this.navBarItem5.Tag = "5|1";
			this.navBarItem5.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItem_LinkClicked);
			// 
			// navBarGroup2
			// 
			this.navBarGroup2.Caption = "环比分析";
			this.navBarGroup2.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
																								new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItem6),
																								new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItem7),
																								new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItem11),
																								new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItem12),
																								new DevExpress.XtraNavBar.NavBarItemLink(this.navBarItem13)});
			this.navBarGroup2.Name = "navBarGroup2";
			this.navBarGroup2.SmallImage = ((System.Drawing.Image)(resources.GetObject("navBarGroup2.SmallImage")));
			// 
			// navBarItem6
			// 
			this.navBarItem6.Caption = "新增客户环比分析";
			this.navBarItem6.Name = "navBarItem6";
			this.navBarItem6.SmallImageIndex = 1;
			this.navBarItem6.Tag = "1|2";
			this.navBarItem6.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItem_LinkClicked);
			// 
			// navBarItem7
			// 
			this.navBarItem7.Caption = "销售额环比分析";
			this.navBarItem7.Name = "navBarItem7";
			this.navBarItem7.SmallImageIndex = 1;
			this.navBarItem7.Tag = "2|2";
			this.navBarItem7.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItem_LinkClicked);
			// 
			// navBarItem11
			// 
			this.navBarItem11.Caption = "毛利润环比分析";
			this.navBarItem11.Name = "navBarItem11";
			this.navBarItem11.SmallImageIndex = 1;
			this.navBarItem11.Tag = "3|2";
			this.navBarItem11.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItem_LinkClicked);
			// 
			// navBarItem12
			// 
			this.navBarItem12.Caption = "销售成本环比分析";
			this.navBarItem12.Name = "navBarItem12";
			this.navBarItem12.SmallImageIndex = 1;
			this.navBarItem12.Tag = "4|2";
			this.navBarItem12.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItem_LinkClicked);
			// 
			// navBarItem13
			// 
			this.navBarItem13.Caption = "产品销量环比分析";
			this.navBarItem13.Name = "navBarItem13";
			this.navBarItem13.SmallImageIndex = 1;
			this.navBarItem13.Tag = "5|2";
			this.navBarItem13.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.navBarItem_LinkClicked);
			// 
			// navBarItem8
			// 
			this.navBarItem8.Caption = "按订单额排行";
			this.navBarItem8.Name = "navBarItem8";
			// 
			// navBarItem9
			// 
			this.navBarItem9.Caption = "按订单量排行";
			this.navBarItem9.Name = "navBarItem9";
			// 
			// navBarItem10
			// 
			this.navBarItem10.Caption = "按联系次数排行";
			this.navBarItem10.Name = "navBarItem10";
			// 
			// splitterControl1
			// 
			this.splitterControl1.Location = new System.Drawing.Point(183, 26);
			this.splitterControl1.Name = "splitterControl1";
			this.splitterControl1.Size = new System.Drawing.Size(6, 473);
			this.splitterControl1.TabIndex = 5;
			this.splitterControl1.TabStop = false;
			// 
			// pictureEdit1
			// 
			this.pictureEdit1.EditValue = ((object)(resources.GetObject("pictureEdit1.EditValue")));
			this.pictureEdit1.Location = new System.Drawing.Point(6, 10);
			this.pictureEdit1.MenuManager = this.barManager1;
			this.pictureEdit1.Name = "pictureEdit1";
			this.pictureEdit1.Properties.AllowFocused = false;
			this.pictureEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
			this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pictureEdit1.Properties.ReadOnly = true;
			this.pictureEdit1.Properties.ShowMenu = false;
			this.pictureEdit1.Size = new System.Drawing.Size(26, 26);
			this.pictureEdit1.TabIndex = 0;
			// 
			// xtraScrollableControl1
			// 
			this.xtraScrollableControl1.Controls.Add(this.chartControl1);
			this.xtraScrollableControl1.Controls.Add(this.gridControl1);
			this.xtraScrollableControl1.Controls.Add(this.panelControl2);
			this.xtraScrollableControl1.Controls.Add(this.panelControl1);
			this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xtraScrollableControl1.Location = new System.Drawing.Point(189, 26);
			this.xtraScrollableControl1.Name = "xtraScrollableControl1";
			this.xtraScrollableControl1.Size = new System.Drawing.Size(639, 473);
			this.xtraScrollableControl1.TabIndex = 1;
			// 
			// chartControl1
			// 
			this.chartControl1.CacheToMemory = true;
			this.chartControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chartControl1.Location = new System.Drawing.Point(0, 391);
			this.chartControl1.Name = "chartControl1";
			this.chartControl1.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
			sideBySideBarSeriesLabel1.LineVisible = true;
			this.chartControl1.SeriesTemplate.Label = sideBySideBarSeriesLabel1;
			this.chartControl1.Size = new System.Drawing.Size(639, 82);
			this.chartControl1.TabIndex = 3;
			// 
			// gridControl1
			// 
			this.gridControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.gridControl1.Location = new System.Drawing.Point(0, 270);
			this.gridControl1.MainView = this.gridView1;
			this.gridControl1.MenuManager = this.barManager1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.Size = new System.Drawing.Size(639, 121);
			this.gridControl1.TabIndex = 2;
			this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																										 this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView1.GridControl = this.gridControl1;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.Editable = false;
			this.gridView1.OptionsCustomization.AllowColumnMoving = false;
			this.gridView1.OptionsCustomization.AllowFilter = false;
			this.gridView1.OptionsCustomization.AllowSort = false;
			this.gridView1.OptionsFilter.AllowFilterEditor = false;
			this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gridView1.OptionsView.ColumnAutoWidth = false;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			// 
			// panelControl2
			// 
			this.panelControl2.Controls.Add(this.chkDataType2);
			this.panelControl2.Controls.Add(this.pictureEdit2);
			this.panelControl2.Controls.Add(this.lblTitle2);
			this.panelControl2.Controls.Add(this.ddlTimeUnit2);
			this.panelControl2.Controls.Add(this.lblSubTitle2);
			this.panelControl2.Controls.Add(this.Date2);
			this.panelControl2.Controls.Add(this.Date1);
			this.panelControl2.Controls.Add(this.labelControl1);
			this.panelControl2.Controls.Add(this.labelControl2);
			this.panelControl2.Controls.Add(this.labelControl7);
			this.panelControl2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelControl2.Location = new System.Drawing.Point(0, 150);
			this.panelControl2.Name = "panelControl2";
			this.panelControl2.Size = new System.Drawing.Size(639, 120);
			this.panelControl2.TabIndex = 1;
			this.panelControl2.Visible = false;
			// 
			// chkDataType2
			// 
			this.chkDataType2.Location = new System.Drawing.Point(108, 93);
			this.chkDataType2.Name = "chkDataType2";
			this.chkDataType2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.chkDataType2.Properties.SelectAllItemCaption = "全部选择";
			this.chkDataType2.Size = new System.Drawing.Size(246, 20);
			this.chkDataType2.TabIndex = 9;
			// 
			// pictureEdit2
			// 
			this.pictureEdit2.EditValue = ((object)(resources.GetObject("pictureEdit2.EditValue")));
			this.pictureEdit2.Location = new System.Drawing.Point(5, 9);
			this.pictureEdit2.Name = "pictureEdit2";
			this.pictureEdit2.Properties.AllowFocused = false;
			this.pictureEdit2.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.pictureEdit2.Properties.Appearance.Options.UseBackColor = true;
			this.pictureEdit2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pictureEdit2.Properties.ReadOnly = true;
			this.pictureEdit2.Properties.ShowMenu = false;
			this.pictureEdit2.Size = new System.Drawing.Size(26, 26);
			this.pictureEdit2.TabIndex = 0;
			// 
			// lblTitle2
			// 
			this.lblTitle2.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle.Bold)));
			this.lblTitle2.Appearance.ForeColor = System.Drawing.Color.Black;
			this.lblTitle2.Appearance.Options.UseFont = true;
			this.lblTitle2.Appearance.Options.UseForeColor = true;
			this.lblTitle2.Location = new System.Drawing.Point(37, 5);
			this.lblTitle2.Name = "lblTitle2";
			this.lblTitle2.Size = new System.Drawing.Size(104, 13);
			this.lblTitle2.TabIndex = 1;
			this.lblTitle2.Text = "新增客户环比分析";
			// 
			// ddlTimeUnit2
			// 
			this.ddlTimeUnit2.Location = new System.Drawing.Point(108, 67);
			this.ddlTimeUnit2.Name = "ddlTimeUnit2";
			this.ddlTimeUnit2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ddlTimeUnit2.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
																													 new DevExpress.XtraEditors.Controls.ImageComboBoxItem("季度", 1, -1),
																													 new DevExpress.XtraEditors.Controls.ImageComboBoxItem("月", 2, -1),
																													 new DevExpress.XtraEditors.Controls.ImageComboBoxItem("周", 3, -1),
																													 new DevExpress.XtraEditors.Controls.ImageComboBoxItem("天", 4, -1)});
			this.ddlTimeUnit2.Size = new System.Drawing.Size(120, 20);
			this.ddlTimeUnit2.TabIndex = 7;
			// 
			// lblSubTitle2
			// 
			this.lblSubTitle2.Location = new System.Drawing.Point(37, 22);
			this.lblSubTitle2.Name = "lblSubTitle2";
			this.lblSubTitle2.Size = new System.Drawing.Size(516, 13);
			this.lblSubTitle2.TabIndex = 2;
			this.lblSubTitle2.Text = "指定时间范围内的比较，如以月为环比单位，则依次显示诸如6月比5月、5月比4月的环比增长率。";
			// 
			// Date2
			// 
			this.Date2.EditValue = null;
			this.Date2.Location = new System.Drawing.Point(234, 41);
			this.Date2.Name = "Date2";
			this.Date2.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.Date2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																										  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.Date2.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																															  new DevExpress.XtraEditors.Controls.EditorButton()});
			this.Date2.Size = new System.Drawing.Size(120, 20);
			this.Date2.TabIndex = 5;
			// 
			// Date1
			// 
			this.Date1.EditValue = null;
			this.Date1.Location = new System.Drawing.Point(108, 41);
			this.Date1.Name = "Date1";
			this.Date1.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.Date1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																										  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.Date1.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																															  new DevExpress.XtraEditors.Controls.EditorButton()});
			this.Date1.Size = new System.Drawing.Size(120, 20);
			this.Date1.TabIndex = 4;
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(6, 44);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(96, 13);
			this.labelControl1.TabIndex = 3;
			this.labelControl1.Text = "第一步：时间范围";
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(6, 70);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(96, 13);
			this.labelControl2.TabIndex = 6;
			this.labelControl2.Text = "第二步：环比单位";
			// 
			// labelControl7
			// 
			this.labelControl7.Location = new System.Drawing.Point(6, 96);
			this.labelControl7.Name = "labelControl7";
			this.labelControl7.Size = new System.Drawing.Size(96, 13);
			this.labelControl7.TabIndex = 8;
			this.labelControl7.Text = "第三步：数据分类";
			// 
			// panelControl1
			// 
			this.panelControl1.Controls.Add(this.chkDataType1);
			this.panelControl1.Controls.Add(this.ddlTimeUnit1);
			this.panelControl1.Controls.Add(this.ddlHistoryType);
			this.panelControl1.Controls.Add(this.CurrentDate);
			this.panelControl1.Controls.Add(this.labelControl6);
			this.panelControl1.Controls.Add(this.labelControl5);
			this.panelControl1.Controls.Add(this.labelControl4);
			this.panelControl1.Controls.Add(this.labelControl3);
			this.panelControl1.Controls.Add(this.lblSubTitle1);
			this.panelControl1.Controls.Add(this.pictureEdit1);
			this.panelControl1.Controls.Add(this.lblTitle1);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelControl1.Location = new System.Drawing.Point(0, 0);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(639, 150);
			this.panelControl1.TabIndex = 0;
			// 
			// chkDataType1
			// 
			this.chkDataType1.Location = new System.Drawing.Point(108, 122);
			this.chkDataType1.MenuManager = this.barManager1;
			this.chkDataType1.Name = "chkDataType1";
			this.chkDataType1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.chkDataType1.Properties.SelectAllItemCaption = "全部选择";
			this.chkDataType1.Size = new System.Drawing.Size(246, 20);
			this.chkDataType1.TabIndex = 10;
			// 
			// ddlTimeUnit1
			// 
			this.ddlTimeUnit1.Location = new System.Drawing.Point(108, 96);
			this.ddlTimeUnit1.Name = "ddlTimeUnit1";
			this.ddlTimeUnit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ddlTimeUnit1.Size = new System.Drawing.Size(120, 20);
			this.ddlTimeUnit1.TabIndex = 8;
			// 
			// ddlHistoryType
			// 
			this.ddlHistoryType.Location = new System.Drawing.Point(108, 70);
			this.ddlHistoryType.MenuManager = this.barManager1;
			this.ddlHistoryType.Name = "ddlHistoryType";
			this.ddlHistoryType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																													new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ddlHistoryType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
																													 new DevExpress.XtraEditors.Controls.ImageComboBoxItem("本年和去年", 1, -1),
																													 new DevExpress.XtraEditors.Controls.ImageComboBoxItem("本季度和上季度", 2, -1),
																													 new DevExpress.XtraEditors.Controls.ImageComboBoxItem("本月和上月", 3, -1),
																													 new DevExpress.XtraEditors.Controls.ImageComboBoxItem("本周和上周", 4, -1)});
			this.ddlHistoryType.Size = new System.Drawing.Size(120, 20);
			this.ddlHistoryType.TabIndex = 6;
			this.ddlHistoryType.SelectedIndexChanged += new System.EventHandler(this.ddlHistoryType_SelectedIndexChanged);
			// 
			// CurrentDate
			// 
			this.CurrentDate.EditValue = null;
			this.CurrentDate.Location = new System.Drawing.Point(108, 44);
			this.CurrentDate.MenuManager = this.barManager1;
			this.CurrentDate.Name = "CurrentDate";
			this.CurrentDate.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.CurrentDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.CurrentDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																new DevExpress.XtraEditors.Controls.EditorButton()});
			this.CurrentDate.Size = new System.Drawing.Size(120, 20);
			this.CurrentDate.TabIndex = 4;
			// 
			// labelControl6
			// 
			this.labelControl6.Location = new System.Drawing.Point(6, 125);
			this.labelControl6.Name = "labelControl6";
			this.labelControl6.Size = new System.Drawing.Size(96, 13);
			this.labelControl6.TabIndex = 9;
			this.labelControl6.Text = "第四步：数据分类";
			// 
			// labelControl5
			// 
			this.labelControl5.Location = new System.Drawing.Point(6, 99);
			this.labelControl5.Name = "labelControl5";
			this.labelControl5.Size = new System.Drawing.Size(96, 13);
			this.labelControl5.TabIndex = 7;
			this.labelControl5.Text = "第三步：同比单位";
			// 
			// labelControl4
			// 
			this.labelControl4.Location = new System.Drawing.Point(5, 73);
			this.labelControl4.Name = "labelControl4";
			this.labelControl4.Size = new System.Drawing.Size(96, 13);
			this.labelControl4.TabIndex = 5;
			this.labelControl4.Text = "第二步：历史阶段";
			// 
			// labelControl3
			// 
			this.labelControl3.Location = new System.Drawing.Point(6, 47);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(96, 13);
			this.labelControl3.TabIndex = 3;
			this.labelControl3.Text = "第一步：当前日期";
			// 
			// lblSubTitle1
			// 
			this.lblSubTitle1.Location = new System.Drawing.Point(38, 25);
			this.lblSubTitle1.Name = "lblSubTitle1";
			this.lblSubTitle1.Size = new System.Drawing.Size(468, 13);
			this.lblSubTitle1.TabIndex = 2;
			this.lblSubTitle1.Text = "本期与历史同期的对比；比如今年6月和去年6月的比较，本月第1周和上月第1周的比较。";
			// 
			// lblTitle1
			// 
			this.lblTitle1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle.Bold)));
			this.lblTitle1.Appearance.ForeColor = System.Drawing.Color.Black;
			this.lblTitle1.Appearance.Options.UseFont = true;
			this.lblTitle1.Appearance.Options.UseForeColor = true;
			this.lblTitle1.Location = new System.Drawing.Point(38, 6);
			this.lblTitle1.Name = "lblTitle1";
			this.lblTitle1.Size = new System.Drawing.Size(104, 13);
			this.lblTitle1.TabIndex = 1;
			this.lblTitle1.Text = "新增客户同比分析";
			// 
			// SalesAdvCountForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(828, 499);
			this.Controls.Add(this.xtraScrollableControl1);
			this.Controls.Add(this.splitterControl1);
			this.Controls.Add(this.navBarControl1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "SalesAdvCountForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "同比环比";
			this.Load += new System.EventHandler(this.SalesAdvCountForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SmallImages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
			this.xtraScrollableControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chartControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
			this.panelControl2.ResumeLayout(false);
			this.panelControl2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkDataType2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureEdit2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ddlTimeUnit2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Date2.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Date2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Date1.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Date1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			this.panelControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkDataType1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ddlTimeUnit1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ddlHistoryType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CurrentDate.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CurrentDate.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Category indexes DateFields, Querys and AttachFilters1 directly, which is why each array
		/// keeps an empty entry at index 0. Values 1 to 5 come from the nav bar tags.
		/// </summary>
		private int Category = 1;
		/// <summary>
		/// Parsed from the second part of the nav tag. Value 1 routes to GetCountTable1 and
		/// panelControl1, and value 2 routes to GetCountTable2 and panelControl2.
		/// </summary>
		private int Mode = 1; // 1:同比 2:环比，默认为1
		/// <summary>
		/// Column name placed before In (...) in customer filters. item_ItemClick sets it, and
		/// BindControls resets it to Type whenever category 1 is bound.
		/// </summary>
		private string CustomerCategory = "Type"; // 客户分类方式，用于客户统计

		// 存放2种不同的功能下的各统计类别需要依据的字段名
		private string[] DateFields = new string[]{"",
													  "CreateDate", //1
													  "OrderDate", //2
													  "OrderDate", //3
													  "OrderDate", //4
													  "OrderDate"}; //5

		// 存放2种不同的功能下的各统计类别的查询语句
		private string[] Querys = new string[]{"",
												  "Select Count(*) From Customer_List", //1
												  "Select Sum(SalesPrice) From Sales_Order_Product_View", //2
												  "Select Sum(SalesPrice2) From Sales_Order_Product_View", //3
												  "Select Sum(Cost) From Sales_Order_Product_View", //4
												  "Select Sum(Amount) From Sales_Order_Product_View"}; //5
											     
		// 存放2种不同的功能下的各统计类别的过滤条件，LogicField和Arg为关于数据分类的过滤条件
		private string[] AttachFilters1 = new string[]{"",
														  " And {0} In ({1})", //1
														  " And {0} In ({1})", //2
														  " And {0} In ({1})", //3
														  " And {0} In ({1})", //4
														  " And {0} In ({1})"}; //5

		public SalesAdvCountForm()
		{
			// Creates all controls and wires their handlers, including Load, which performs the
			// first binding.
			InitializeComponent();
		}

		private void SalesAdvCountForm_Load(object sender, System.EventArgs e)
		{
			// The string equals navBarItem1's tag. navBarGroup1 also has link 0 selected, so the
			// title read from SelectedLink matches the data bound here.
			this.BindControls("1|1");
			this.CurrentDate.DateTime = System.DateTime.Now;
			// The default range covers the whole current year. Monthly slices therefore give
			// twelve columns by default.
			this.Date1.DateTime = new DateTime(System.DateTime.Now.Year, 1, 1);
			this.Date2.DateTime = new DateTime(System.DateTime.Now.Year, 12, 31);
			// Setting SelectedIndex raises SelectedIndexChanged, which fills ddlTimeUnit1. Without
			// it the unit list would stay empty.
			this.ddlHistoryType.SelectedIndex = 0;
			// ddlTimeUnit2 has its items from the designer, so index 0 selects quarters, with
			// value 1.
			this.ddlTimeUnit2.SelectedIndex = 0;
		}

		// 客户统计、产品统计、同比、环比
		private void navBarItem_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
		{
			// Only nav items wired to this handler in the designer reach it, and each of them
			// carries a tag, so the tag is never read from an untagged item here.
			string tag = e.Link.Item.Tag.ToString();
			this.BindControls(tag);
		}

		private void BindControls(string tag)
		{
			// 1|1
			this.Category = int.Parse(tag.Split('|')[0]);
			// The tag has the form "Category|Mode", e.g. "3|2". Category 1 works on customers and
			// every other category on products. Mode 1 shows panelControl1 and mode 2 shows
			// panelControl2.
			this.Mode = int.Parse(tag.Split('|')[1]);

			// Mode is already parsed at this point. This matters because BindCustomerTypeData and
			// BindProducts check Mode to decide which of the two editors to fill.
			if (this.Category == 1)
			{
				this.BindCustomerType();
				// Loads the values of the default classification. BindCustomerType has just
				// checked its first submenu entry, so the loaded values match that entry.
				this.BindCustomerTypeData("Customer_Type|Type");
				// Resets the filter column so that it matches the default entry, even if another
				// classification was chosen before.
				this.CustomerCategory = "Type";
			}
			else
			{
				// Products have a single fixed classification. The submenu therefore gets one
				// checked, disabled entry without a click handler.
				this.bsSubType.ClearLinks();
				BarCheckItem item = new BarCheckItem();
				item.Checked = true;
				item.Enabled = false;
				item.Caption = "产品";
				this.bsSubType.AddItem(item);
				// Product pickers list product Ids. GetCountTable1 and GetCountTable2 match these
				// against ProductId for every category other than 1.
				this.BindProducts();
			}

			if (this.Mode == 1)
			{
				// Needs a selected link in navBarControl1. At load this is the first link of
				// navBarGroup1, set through SelectedLinkIndex 0.
				lblTitle1.Text = navBarControl1.SelectedLink.Caption;
				this.panelControl1.Visible = true;
				this.panelControl2.Visible = false;
			}
			else
			{
				// Same rule as for mode 1. The title also becomes the table name and the first
				// column's header in GetCountTable2.
				lblTitle2.Text = navBarControl1.SelectedLink.Caption;
				this.panelControl1.Visible = false;
				this.panelControl2.Visible = true;
			}
		}

		// 绑定客户的分类方式
		private void BindCustomerType()
		{
			// Rebuilds the submenu from scratch on each call, so entries from a previous binding
			// are not shown again.
			this.bsSubType.ClearLinks();

			BarCheckItem item = new BarCheckItem();
			item.Checked = true;
			item.Caption = "客户类型";
			// Built-in tags name a table in AppObjects.DataTypeSet before the bar and a column
			// after it. BindCustomerTypeData uses the first part and item_ItemClick uses the
			// second.
			item.Tag = "Customer_Type|Type";
			item.ItemClick+=new ItemClickEventHandler(item_ItemClick);
			this.bsSubType.AddItem(item);

			item = new BarCheckItem();
			item.Caption = "客户来源";
			item.Tag = "Customer_OriginType|OriginType";
			item.ItemClick+=new ItemClickEventHandler(item_ItemClick);
			this.bsSubType.AddItem(item);

			item = new BarCheckItem();
			item.Caption = "客户区域";
			item.Tag = "Customer_AreaType|AreaType";
			item.ItemClick+=new ItemClickEventHandler(item_ItemClick);
			this.bsSubType.AddItem(item);

			// 客户实体中自定义类型字段
			System.Data.OleDb.OleDbDataReader sdr = AppObjects.AccessDB.GetDataReader("Select * From System_CustomFields Where TableName='Customer_List' And Type=2 And Enabled=True");
			// Adds one entry per enabled custom field of type 2 on Customer_List. The tag joins
			// Name and Arg, and these entries count as custom fields later only if the tag begins
			// with CustomField.
			while (sdr.Read())
			{
				item = new BarCheckItem();
				item.Caption = sdr["Caption"].ToString();
				item.Tag = sdr["Name"].ToString() + "|" + sdr["Arg"].ToString();
				item.ItemClick+=new ItemClickEventHandler(item_ItemClick);
				this.bsSubType.AddItem(item);
			}
			sdr.Close();
		}

		private void item_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			((BarCheckItem)e.Item).Checked = true;
			string tag = e.Item.Tag.ToString();
			// Custom field tags have the form "Name|choices" and filter on the field Name itself.
			// Built-in tags have the form "table|column" and filter on the column, so
			// "Customer_Type|Type" gives Type.
			if (tag.StartsWith("CustomField"))
			{
				this.CustomerCategory = tag.Split('|')[0];
			}
			else
			{
				this.CustomerCategory = tag.Split('|')[1];
			}
			// Unchecks every other entry so that the submenu behaves as a single choice.
			for (int i=0; i<this.bsSubType.ItemLinks.Count; i++)
			{
				// The cast holds because BindCustomerType adds only BarCheckItem entries to the
				// submenu.
				BarCheckItem compareItem = (BarCheckItem)this.bsSubType.ItemLinks[i].Item;
				if (compareItem != e.Item)
				{
					compareItem.Checked = false;
				}
			}
			// Refills the editors with the new classification's values. Earlier checks are
			// dropped, so the filter values always belong to the column just chosen.
			this.BindCustomerTypeData(tag);
		}

		/// <summary>
		/// Splits the same "x|y" tag as item_ItemClick. For built-ins, x names the type table and y
		/// goes unused here. For custom fields, y is the list of choices.
		/// </summary>
		private void BindCustomerTypeData(string tag)
		{
			this.chkDataType1.Properties.Items.Clear();
			this.chkDataType2.Properties.Items.Clear();

			string enumCategory = tag.Split('|')[0];
			string enumArg = tag.Split('|')[1];
			BraraTia.zkCRM.XmlObject.XmlDataTypeTable typeTable;
			if (enumCategory.StartsWith("CustomField"))
			{
				typeTable = new BraraTia.zkCRM.XmlObject.XmlDataTypeTable();
				// A custom field's Arg holds its choices separated by commas. Each choice becomes
				// one checkable entry.
				string[] typeNames = enumArg.Split(',');
				for (int i=0; i<typeNames.Length; i++)
				{
					BraraTia.zkCRM.XmlObject.XmlDataType dataType = new BraraTia.zkCRM.XmlObject.XmlDataType();
					dataType.Name = typeNames[i];
					// Id is not used for custom choices, because their Value below is taken from
					// Name.
					dataType.Id = 0;
					typeTable.DataTypes.Add(dataType);
				}
			}
			else
			{
				// Built-in classifications come from the shared AppObjects.DataTypeSet, looked up
				// by the table name in the tag.
				typeTable = AppObjects.DataTypeSet.Tables[enumCategory];
			}
			for (int i=0; i<typeTable.DataTypes.Count; i++)
			{
				DevExpress.XtraEditors.Controls.CheckedListBoxItem item = new DevExpress.XtraEditors.Controls.CheckedListBoxItem();
				item.Description = typeTable.DataTypes[i].Name;
				// Built-in entries carry the numeric Id, which later goes into the In list
				// unquoted. Custom entries carry their text, which is quoted there.
				item.Value = enumCategory.StartsWith("CustomField") ? (object)typeTable.DataTypes[i].Name : typeTable.DataTypes[i].Id;

				// Items are added only to the editor of the current mode. The other editor stays
				// cleared until a nav item of its mode is chosen.
				if (this.Mode == 1)
				{
					this.chkDataType1.Properties.Items.Add(item);
				}
				else
				{
					this.chkDataType2.Properties.Items.Add(item);
				}
			}
		}

		private void BindProducts()
		{
			this.chkDataType1.Properties.Items.Clear();
			this.chkDataType2.Properties.Items.Clear();

			// Products are ordered by type and then by name. Each entry shows "type/name" and
			// keeps the product Id as its Value.
			System.Data.OleDb.OleDbDataReader sdr = AppObjects.AccessDB.GetDataReader("Select Id, TypeName, Name From Sales_Product_List_View Order By TypeName,Name");
			while (sdr.Read())
			{
				DevExpress.XtraEditors.Controls.CheckedListBoxItem item = new DevExpress.XtraEditors.Controls.CheckedListBoxItem();
				item.Description = sdr["TypeName"] +"/" + sdr["Name"];
				item.Value = sdr["Id"];
				// As with customer types, only the current mode's editor receives the products.
				if (this.Mode == 1)
				{
					this.chkDataType1.Properties.Items.Add(item);
				}
				else
				{
					this.chkDataType2.Properties.Items.Add(item);
				}
			}
			sdr.Close();
		}

		// 历史阶段绑定时间单位
		private void ddlHistoryType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Runs on every stage change and once during Load. The unit list is emptied first so
			// that it only ever holds the units added for the current stage.
			this.ddlTimeUnit1.Properties.Items.Clear();

			DevExpress.XtraEditors.Controls.ImageComboBoxItem item1 = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();
			item1.Description = "季度";
			item1.Value = 1;

			DevExpress.XtraEditors.Controls.ImageComboBoxItem item2 = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();
			item2.Description = "月";
			item2.Value = 2;

			DevExpress.XtraEditors.Controls.ImageComboBoxItem item3 = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();
			item3.Description = "周";
			item3.Value = 3;

			DevExpress.XtraEditors.Controls.ImageComboBoxItem item4 = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();
			item4.Description = "天";
			item4.Value = 4;

			// Each history stage offers only units that fit inside it. A year splits into quarters
			// or months, a quarter into months or weeks, a month into weeks or days, and a week
			// into days. The values match ddlTimeUnit2's items, so both analyses test "1" to "4"
			// the same way.
			if (this.ddlHistoryType.SelectedIndex == 0)
			{
				this.ddlTimeUnit1.Properties.Items.Add(item1);
				this.ddlTimeUnit1.Properties.Items.Add(item2);
			}
			else if (this.ddlHistoryType.SelectedIndex == 1)
			{
				this.ddlTimeUnit1.Properties.Items.Add(item2);
				this.ddlTimeUnit1.Properties.Items.Add(item3);
			}
			else if (this.ddlHistoryType.SelectedIndex == 2)
			{
				this.ddlTimeUnit1.Properties.Items.Add(item3);
				this.ddlTimeUnit1.Properties.Items.Add(item4);
			}
			else if (this.ddlHistoryType.SelectedIndex == 3)
			{
				// GetCountTable1 does not read the unit for this stage. It always slices the two
				// weeks by day.
				this.ddlTimeUnit1.Properties.Items.Add(item4);
			}
			// Selecting the first entry keeps EditValue set, because GetCountTable1 calls ToString
			// on it.
			this.ddlTimeUnit1.SelectedIndex = 0;
		}

		/// <summary>
		/// Dispatches on Mode. A table with data goes to both the chart and the grid, and
		/// Tools.BeforeWork and Tools.AfterWork bracket the whole run.
		/// </summary>
		private void btnStart_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Tools.BeforeWork();

			DataTable dt;
			if (this.Mode == 1)
			{
				dt = this.GetCountTable1();
			}
			else
			{
				dt = this.GetCountTable2();
			}
			// A table with only the label column or no rows means validation failed. In that case
			// the grid, the chart and the button states are left as they were.
			if (dt.Columns.Count > 1 && dt.Rows.Count > 0)
			{
				// The first column was created from lblTitle1 or lblTitle2, so its default Caption
				// is the nav item caption, which becomes the chart title.
				this.DrawChart(dt, dt.Columns[0].Caption);
				// Clearing the columns lets the grid regenerate them for the new table's schema.
				this.gridView1.Columns.Clear();
				this.gridControl1.DataSource = dt;
				for (int i=0; i<this.gridView1.Columns.Count; i++)
				{
					// Sizes each regenerated column to its content. Captions such as "第3月(…比对…)"
					// can be long.
					this.gridView1.Columns[i].BestFit();
				}
				this.btnExport.Enabled = true;
				this.btnPrint.Enabled = true;
			}

			Tools.AfterWork();
		}

		// 同比分析
		private DataTable GetCountTable1()
		{
			// Builds three rows (earlier period, current period, growth), with one column per
			// slice pair plus a total column flagged not visible. Column captions read like
			// "第1季度(2023-Q1比对2024-Q1)".
			DataTable dataTable = new DataTable();
			dataTable.TableName = this.lblTitle1.Text;

			// Category selects the date column, the aggregate query and the filter template from
			// the parallel arrays. For example, category 2 sums SalesPrice by OrderDate.
			string dateField = DateFields[this.Category];
			string query = Querys[this.Category];
			string attachFilter = AttachFilters1[this.Category];

			// 数据分类选择
			string arg = "";
			// Joins the checked values with commas and skips unchecked items. Checked ids 2, 5 and
			// 7 give "2,5,7".
			for (int i=0; i<this.chkDataType1.Properties.Items.Count; i++)
			{
				if (this.chkDataType1.Properties.Items[i].CheckState == CheckState.Checked)
				{
					if (arg != "")
					{
						arg += ",";
					}
					// Custom field values are text, so they are quoted through SqlHelper.SqlStr.
					// Built-in type ids go in bare as numbers, giving a list such as 1,3.
					if (this.Category == 1 && this.CustomerCategory.StartsWith("CustomField"))
					{
						arg += SqlHelper.SqlStr(this.chkDataType1.Properties.Items[i].Value.ToString());
					}
					else
					{
						arg += this.chkDataType1.Properties.Items[i].Value;
					}
				}
			}

			// 得到附加过滤条件
			if (arg == "")
			{
				attachFilter = "";
			}
			else
			{
				// Customer counts filter on the chosen category column, and every other category
				// filters on ProductId, e.g. " And Type In (1,3)". When nothing is checked no
				// filter is added, and all rows count.
				attachFilter = string.Format(attachFilter, (this.Category == 1 ? this.CustomerCategory : " ProductId"), arg);
			}

			// The last* lists describe the earlier period and the data* lists the current one,
			// matched by index. addedViews holds the labels of the first two rows.
			ArrayList lastFilters = new ArrayList();
			ArrayList lastCaptions = new ArrayList();
			ArrayList dataCaptions = new ArrayList();
			ArrayList dataFilters = new ArrayList();
			ArrayList addedViews = new ArrayList();

			// Every period below is derived from this one date, so the time of day in CurrentDate
			// plays no part.
			DateTime dt = this.CurrentDate.DateTime;
			if (this.ddlHistoryType.SelectedIndex == 0) // 本年和去年
			{
				// With CurrentDate in 2024, quarter i of 2023 is paired with quarter i of 2024,
				// giving four pairs.
				if (this.ddlTimeUnit1.EditValue.ToString() == "1") // 季度
				{
					for (int i=1; i<=4; i++)
					{
						lastCaptions.Add((dt.Year-1).ToString() + "-Q" + i.ToString());
						dataCaptions.Add(dt.Year.ToString() + "-Q" + i.ToString());
						lastFilters.Add(this.GetQuarterFilter(dt.Year-1, i, dateField));
						dataFilters.Add(this.GetQuarterFilter(dt.Year, i, dateField));
					}
				}
				else if (this.ddlTimeUnit1.EditValue.ToString() == "2") // 月
				{
					// Pairs month i of the previous year with month i of the current year, giving
					// twelve pairs.
					for (int i=1; i<=12; i++)
					{
						lastCaptions.Add((dt.Year-1).ToString() + "-" + i.ToString());
						dataCaptions.Add(dt.Year.ToString() + "-" + i.ToString());
						lastFilters.Add(this.GetMonthFilter(dt.Year-1, i, dateField));
						dataFilters.Add(this.GetMonthFilter(dt.Year, i, dateField));
					}
				}
				addedViews.Add("去年");
				addedViews.Add("本年");
			}
			else if (this.ddlHistoryType.SelectedIndex == 1) // 本季度和上季度
			{
				// Rounds the month up to its quarter. Month 5 gives 5/3 = 1, plus 1 for the
				// remainder, so Q2. Month 6 divides exactly and gives 2.
				int Q = dt.Month / 3;
				if (dt.Month % 3 != 0)
				{
					Q += 1;
				}

				if (this.ddlTimeUnit1.EditValue.ToString() == "2") // 月
				{
					// The first quarter reaches back to October through December of the previous
					// year. The other quarters stay within CurrentDate's year.
					if (Q == 1)
					{
						lastCaptions.Add((dt.Year-1).ToString() + "-10");
						lastCaptions.Add((dt.Year-1).ToString() + "-11");
						lastCaptions.Add((dt.Year-1).ToString() + "-12");

						dataCaptions.Add(dt.Year.ToString() + "-01");
						dataCaptions.Add(dt.Year.ToString() + "-02");
						dataCaptions.Add(dt.Year.ToString() + "-03");

						lastFilters.Add(this.GetMonthFilter(dt.Year-1, 10, dateField));
						lastFilters.Add(this.GetMonthFilter(dt.Year-1, 11, dateField));
						lastFilters.Add(this.GetMonthFilter(dt.Year-1, 12, dateField));

						dataFilters.Add(this.GetMonthFilter(dt.Year, 1, dateField));
						dataFilters.Add(this.GetMonthFilter(dt.Year, 2, dateField));
						dataFilters.Add(this.GetMonthFilter(dt.Year, 3, dateField));
					}
					else if (Q == 2)
					{
						lastCaptions.Add(dt.Year.ToString() + "-01");
						lastCaptions.Add(dt.Year.ToString() + "-02");
						lastCaptions.Add(dt.Year.ToString() + "-03");

						dataCaptions.Add(dt.Year.ToString() + "-04");
						dataCaptions.Add(dt.Year.ToString() + "-05");
						dataCaptions.Add(dt.Year.ToString() + "-06");

						lastFilters.Add(this.GetMonthFilter(dt.Year, 1, dateField));
						lastFilters.Add(this.GetMonthFilter(dt.Year, 2, dateField));
						lastFilters.Add(this.GetMonthFilter(dt.Year, 3, dateField));

						dataFilters.Add(this.GetMonthFilter(dt.Year, 4, dateField));
						dataFilters.Add(this.GetMonthFilter(dt.Year, 5, dateField));
						dataFilters.Add(this.GetMonthFilter(dt.Year, 6, dateField));
					}
					else if (Q == 3)
					{
						lastCaptions.Add(dt.Year.ToString() + "-04");
						lastCaptions.Add(dt.Year.ToString() + "-05");
						lastCaptions.Add(dt.Year.ToString() + "-06");

						dataCaptions.Add(dt.Year.ToString() + "-07");
						dataCaptions.Add(dt.Year.ToString() + "-08");
						dataCaptions.Add(dt.Year.ToString() + "-09");

						lastFilters.Add(this.GetMonthFilter(dt.Year, 4, dateField));
						lastFilters.Add(this.GetMonthFilter(dt.Year, 5, dateField));
						lastFilters.Add(this.GetMonthFilter(dt.Year, 6, dateField));

						dataFilters.Add(this.GetMonthFilter(dt.Year, 7, dateField));
						dataFilters.Add(this.GetMonthFilter(dt.Year, 8, dateField));
						dataFilters.Add(this.GetMonthFilter(dt.Year, 9, dateField));
					}
					else
					{
						lastCaptions.Add(dt.Year.ToString() + "-07");
						lastCaptions.Add(dt.Year.ToString() + "-08");
						lastCaptions.Add(dt.Year.ToString() + "-09");

						dataCaptions.Add(dt.Year.ToString() + "-10");
						dataCaptions.Add(dt.Year.ToString() + "-11");
						dataCaptions.Add(dt.Year.ToString() + "-12");

						lastFilters.Add(this.GetMonthFilter(dt.Year, 7, dateField));
						lastFilters.Add(this.GetMonthFilter(dt.Year, 8, dateField));
						lastFilters.Add(this.GetMonthFilter(dt.Year, 9, dateField));

						dataFilters.Add(this.GetMonthFilter(dt.Year, 10, dateField));
						dataFilters.Add(this.GetMonthFilter(dt.Year, 11, dateField));
						dataFilters.Add(this.GetMonthFilter(dt.Year, 12, dateField));
					}
				}
				else if (this.ddlTimeUnit1.EditValue.ToString() == "3") // 周
				{
					// Quarter bounds of the previous and the current quarter. The week slices
					// below start on each quarter's first day, not on a Monday.
					DateTime BeginDate1;
					DateTime EndDate1;
					DateTime BeginDate2;
					DateTime EndDate2;

					if (Q == 1)
					{
						BeginDate1 = new DateTime(dt.Year-1, 10, 1);
						EndDate1 = new DateTime(dt.Year-1, 12, 31);
						BeginDate2 = new DateTime(dt.Year, 1, 1);
						EndDate2 = new DateTime(dt.Year, 3, 31);
					}
					else if (Q == 2)
					{
						BeginDate1 = new DateTime(dt.Year, 1, 1);
						EndDate1 = new DateTime(dt.Year, 3, 31);
						BeginDate2 = new DateTime(dt.Year, 4, 1);
						EndDate2 = new DateTime(dt.Year, 6, 30);
					}
					else if (Q == 3)
					{
						BeginDate1 = new DateTime(dt.Year, 4, 1);
						EndDate1 = new DateTime(dt.Year, 6, 30);
						BeginDate2 = new DateTime(dt.Year, 7, 1);
						EndDate2 = new DateTime(dt.Year, 9, 30);
					}
					else
					{
						BeginDate1 = new DateTime(dt.Year, 7, 1);
						EndDate1 = new DateTime(dt.Year, 9, 30);
						BeginDate2 = new DateTime(dt.Year, 10, 1);
						EndDate2 = new DateTime(dt.Year, 12, 31);
					}

					// A 92-day quarter from October 1 yields 14 slices, the last being December 31
					// alone. A 90-day first quarter yields 13, the last running from March 26 to
					// 31. minCount then keeps 13 pairs.
					while (BeginDate1 <= EndDate1)
					{
						DateTime WeekEnd = BeginDate1.AddDays(6) < EndDate1 ? BeginDate1.AddDays(6) : EndDate1;
						lastCaptions.Add(BeginDate1.ToString("yyyy-MM-dd") + "至" + WeekEnd.ToString("yyyy-MM-dd"));
						// Each week slice runs from BeginDate1 through BeginDate1+6 inclusive,
						// which is seven calendar days, the last one cut at the quarter's end. The
						// next slice starts seven days later, so slices never overlap. From October 1
						// the slices are Oct 1–7, Oct 8–14 and so on through Dec 31. int() drops the
						// time of day, so the end date counts in full.
						string dateFilter = string.Format("int({0})>=#{1}# And int({0})<=#{2}#",dateField, BeginDate1.ToString("yyyy-MM-dd"), WeekEnd.ToString("yyyy-MM-dd"));
						lastFilters.Add(dateFilter);
						BeginDate1 = BeginDate1.AddDays(7);
					}

					while (BeginDate2 <= EndDate2)
					{
						DateTime WeekEnd = BeginDate2.AddDays(6) < EndDate2 ? BeginDate2.AddDays(6) : EndDate2;
						dataCaptions.Add(BeginDate2.ToString("yyyy-MM-dd") + "至" + WeekEnd.ToString("yyyy-MM-dd"));
						string dateFilter = string.Format("int({0})>=#{1}# And int({0})<=#{2}#",dateField, BeginDate2.ToString("yyyy-MM-dd"), WeekEnd.ToString("yyyy-MM-dd"));
						dataFilters.Add(dateFilter);
						BeginDate2 = BeginDate2.AddDays(7);
					}
				}
				addedViews.Add("上季度");
				addedViews.Add("本季度");
			}
			else if (this.ddlHistoryType.SelectedIndex == 2) // 本月和上月
			{
				// BeginDate2 and EndDate2 span the previous month, and BeginDate3 and EndDate3
				// span the current one. Both start on the 1st, so slices line up by position.
				DateTime BeginDate1 = new DateTime(dt.Year, dt.Month, 1);
				DateTime BeginDate2 = new DateTime(dt.AddMonths(-1).Year, dt.AddMonths(-1).Month, 1);
				// The day of the month just before BeginDate1 is the previous month's last day,
				// e.g. 29 when dt falls in March of a leap year. AddMonths(-1) also carries
				// January back to December of the prior year.
				DateTime EndDate2 = new DateTime(dt.AddMonths(-1).Year, dt.AddMonths(-1).Month, BeginDate1.AddDays(-1).Day);
				DateTime BeginDate3 = BeginDate1;
				// Going one month forward and one day back gives the month's last day, for example
				// April 30 from April 1.
				DateTime EndDate3 = BeginDate1.AddMonths(1).AddDays(-1);

				if (this.ddlTimeUnit1.EditValue.ToString() == "3") // 周
				{
					while (BeginDate2 <= EndDate2)
					{
						DateTime WeekEnd = BeginDate2.AddDays(6) < EndDate2 ? BeginDate2.AddDays(6) : EndDate2;
						lastCaptions.Add(BeginDate2.ToString("yyyy-MM-dd") + "至" + WeekEnd.ToString("yyyy-MM-dd"));
						string dateFilter = string.Format("int({0})>=#{1}# And int({0})<=#{2}#",dateField, BeginDate2.ToString("yyyy-MM-dd"), WeekEnd.ToString("yyyy-MM-dd"));
						lastFilters.Add(dateFilter);
						BeginDate2 = BeginDate2.AddDays(7);
					}

					while (BeginDate3 <= EndDate3)
					{
						DateTime WeekEnd = BeginDate3.AddDays(6) < EndDate3 ? BeginDate3.AddDays(6) : EndDate3;
						dataCaptions.Add(BeginDate3.ToString("yyyy-MM-dd") + "至" + WeekEnd.ToString("yyyy-MM-dd"));
						string dateFilter = string.Format("int({0})>=#{1}# And int({0})<=#{2}#",dateField, BeginDate3.ToString("yyyy-MM-dd"), WeekEnd.ToString("yyyy-MM-dd"));
						dataFilters.Add(dateFilter);
						BeginDate3 = BeginDate3.AddDays(7);
					}
				}
				else if (this.ddlTimeUnit1.EditValue.ToString() == "4") // 天
				{
					// One slice per day. March compared with February in a non-leap year gives 31
					// and 28 slices, and minCount later keeps 28 pairs.
					while (BeginDate2 <= EndDate2)
					{
						lastCaptions.Add(BeginDate2.ToString("yyyy-MM-dd"));
						string dateFilter = string.Format("int({0})=#{1}#", dateField, BeginDate2.ToString("yyyy-MM-dd"));
						lastFilters.Add(dateFilter);
						BeginDate2 = BeginDate2.AddDays(1);
					}
					while (BeginDate3 <= EndDate3)
					{
						dataCaptions.Add(BeginDate3.ToString("yyyy-MM-dd"));
						string dateFilter = string.Format("int({0})=#{1}#", dateField, BeginDate3.ToString("yyyy-MM-dd"));
						dataFilters.Add(dateFilter);
						BeginDate3 = BeginDate3.AddDays(1);
					}
				}
				addedViews.Add("上月");
				addedViews.Add("本月");
			}
			else if (this.ddlHistoryType.SelectedIndex == 3) // 本周和上周
			{
				// Weeks run Monday to Sunday: Sunday, which DayOfWeek counts as 0, is the seventh day.
				int day = dt.DayOfWeek == DayOfWeek.Sunday ? 7 : Convert.ToInt32(dt.DayOfWeek);
				// With Monday counted as 1 and Sunday as 7, the previous week runs from day+6 days
				// back to day days back. For a Wednesday that is 9 days back, the previous Monday,
				// through 3 days back, the previous Sunday.
				DateTime BeginDate1 = dt.AddDays(-(day+6));
				DateTime EndDate1 = dt.AddDays(-day);
				// For a Wednesday (3) BeginDate2 starts two days back on
				// Monday, and EndDate2 ends four days ahead on Sunday.
				DateTime BeginDate2 = dt.AddDays(-(day-1));
				DateTime EndDate2 = dt.AddDays(7-day);

				// Both weeks always produce seven daily slices, so minCount is 7 for this stage.
				while (BeginDate1 <= EndDate1)
				{
					lastCaptions.Add(BeginDate1.ToString("yyyy-MM-dd"));
					string dateFilter = string.Format("int({0})=#{1}#", dateField, BeginDate1.ToString("yyyy-MM-dd"));
					lastFilters.Add(dateFilter);
					BeginDate1 = BeginDate1.AddDays(1);
				}
				while (BeginDate2 <= EndDate2)
				{
					dataCaptions.Add(BeginDate2.ToString("yyyy-MM-dd"));
					string dateFilter = string.Format("int({0})=#{1}#", dateField, BeginDate2.ToString("yyyy-MM-dd"));
					dataFilters.Add(dateFilter);
					BeginDate2 = BeginDate2.AddDays(1);
				}
				addedViews.Add("上周");
				addedViews.Add("本周");
			}

			// The two periods can produce different numbers of slices, such as 28 days in February
			// against 31 in March. Only the first minCount pairs become columns, and the extra
			// slices of the longer period are dropped.
			int minCount = lastFilters.Count;
			// If no unit branch matched, both lists are empty. minCount is then 0 and only the
			// label and total columns are created.
			if (minCount > dataFilters.Count)
			{
				minCount = dataFilters.Count;
			}

			// 创建数据表结构
			dataTable.Columns.Add(this.lblTitle1.Text); // 第一列
			// Column names are built from the position and the unit's description, such as "第2月".
			// The Caption adds the two compared slices.
			for (int i=0; i<minCount; i++)
			{
				string showName = "第" + (i+1).ToString() + this.ddlTimeUnit1.Properties.Items[this.ddlTimeUnit1.SelectedIndex].Description;
				DataColumn dc = new DataColumn(showName);
				dc.Caption = dc.ColumnName + "(" + lastCaptions[i] + "比对" + dataCaptions[i] + ")";
				dataTable.Columns.Add(dc);
			}
			// 对比数据
			dataTable.Columns.Add("总计");
			// The form never reads this flag itself. It travels with the table to Tools.DrawChart.
			dataTable.Columns["总计"].ExtendedProperties.Add("Visible", false);

			DataRow lastRow = dataTable.NewRow();
			lastRow[0] = addedViews[0];
			ArrayList resultCount1 = new ArrayList();
			ArrayList resultCount2 = new ArrayList();
			decimal total1 = 0;
			decimal total2 = 0;
			for (int i=0; i<minCount; i++)
			{
				// One query per slice, for example: Select Count(*) From Customer_List Where
				// int(CreateDate)=#2024-03-05# And Type In (1,3).
				string lastQuery = query + " Where " + lastFilters[i].ToString() + attachFilter;
				// Convert.ToDecimal turns both Count and Sum results into decimal. resultCount1
				// keeps them for the growth row.
				decimal r1 = Convert.ToDecimal(AppObjects.AccessDB.GetValue(lastQuery, 0));
				total1 += r1;
				resultCount1.Add(r1);
				lastRow[i+1] = r1;
			}
			// The total sits in the last column, at index minCount+1, after the label column and
			// the slice columns.
			lastRow[dataTable.Columns.Count-1] = total1;
			dataTable.Rows.Add(lastRow);

			lastRow = dataTable.NewRow();
			lastRow[0] = addedViews[1];
			for (int i=0; i<minCount; i++)
			{
				string query2 = query + " Where " + dataFilters[i].ToString() + attachFilter;
				decimal r2 = Convert.ToDecimal(AppObjects.AccessDB.GetValue(query2, 0));
				total2 += r2;
				resultCount2.Add(r2);
				lastRow[i+1] = r2;
			}
			lastRow[dataTable.Columns.Count-1] = total2;
			dataTable.Rows.Add(lastRow);

			lastRow = dataTable.NewRow();
			lastRow[0] = "增长幅度";
			for (int i=0; i<minCount; i++)
			{
				decimal c1 = (decimal)resultCount1[i];
				decimal c2 = (decimal)resultCount2[i];
				if (c1 == 0 || c2 == 0)
				{
					lastRow[i+1] = "#";
				}
				else
				{
					// Growth is the change relative to the earlier period. 80 last year and 100
					// this year give (100-80)/80 = 0.25, shown as 25.00 % by the "p" format. "#"
					// is written whenever either side is zero, so this division never divides by
					// zero.
					lastRow[i+1] = ((c2-c1)/c1).ToString("p");
				}
			}
			// The total's growth follows the same zero rule. Totals of 400 and 300 give
			// (300-400)/400 = -0.25, shown as a negative percentage.
			if (total1 == 0 || total2 == 0)
			{
				lastRow[dataTable.Columns.Count-1] = "#";
			}
			else
			{
				lastRow[dataTable.Columns.Count-1] = ((total2-total1)/total1).ToString("p");
			}
			dataTable.Rows.Add(lastRow);

			return dataTable;
		}

		// 环比分析
		private DataTable GetCountTable2()
		{
			// Builds two rows, the values per slice and the growth of each slice over the one
			// before it. A total column flagged not visible follows the slices.
			DataTable dataTable = new DataTable();
			dataTable.TableName = this.lblTitle2.Text;

			DateTime dt1 = this.Date1.DateTime;
			DateTime dt2 = this.Date2.DateTime;
			// Counts days, including fractions, from Date1 to Date2. January 1 to December 31 of a
			// non-leap year gives 364, enough for every unit.
			TimeSpan span = dt2.Subtract(dt1);
			// Each unit needs a span longer than one unit, so that at least two slices exist to
			// compare: 93 days for quarters, 32 for months, 8 for weeks and 2 for days. On failure
			// an empty table is returned. btnStart_ItemClick ignores it and leaves the previous
			// result on screen.
			bool isOK = true;
			if (dt1 >= dt2)
			{
				isOK = false;
			}
			else if (this.ddlTimeUnit2.EditValue.ToString() == "1" && span.TotalDays < 93) // 季度，最少为3个月
			{
				isOK = false;
			}
			else if (this.ddlTimeUnit2.EditValue.ToString() == "2" && span.TotalDays < 32) // 月，最少为1个月零1天
			{
				isOK = false;
			}
			else if (this.ddlTimeUnit2.EditValue.ToString() == "3" && span.TotalDays < 8) // 周，最少为1周零1天
			{
				isOK = false;
			}
			else if (this.ddlTimeUnit2.EditValue.ToString() == "4" && span.TotalDays < 2) // 天，最少为2天
			{
				isOK = false;
			}

			if (!isOK)
			{
				// Returns the empty table, which has no columns and no rows, so btnStart_ItemClick
				// skips both the chart and the grid.
				Tools.ShowError("请选择大于设定时间范围的单位");
				return dataTable;
			}

			string dateField = DateFields[this.Category];
			string query = Querys[this.Category];
			string attachFilter = AttachFilters1[this.Category];

			// 数据分类选择
			string arg = "";
			// Reads chkDataType2 instead of chkDataType1 but builds the In list the same way, so
			// GetCountTable1 and GetCountTable2 filter identically.
			for (int i=0; i<this.chkDataType2.Properties.Items.Count; i++)
			{
				if (this.chkDataType2.Properties.Items[i].CheckState == CheckState.Checked)
				{
					if (arg != "")
					{
						arg += ",";
					}
					// Same quoting rule as in GetCountTable1: custom field text is quoted, numeric
					// ids go in bare.
					if (this.Category == 1 && this.CustomerCategory.StartsWith("CustomField"))
					{
						arg += SqlHelper.SqlStr(this.chkDataType2.Properties.Items[i].Value.ToString());
					}
					else
					{
						arg += this.chkDataType2.Properties.Items[i].Value;
					}
				}
			}

			// 得到附加过滤条件
			if (arg == "")
			{
				attachFilter = "";
			}
			else
			{
				attachFilter = string.Format(attachFilter, (this.Category == 1 ? this.CustomerCategory : " ProductId"), arg);
			}

			// dateFilters and viewsList grow in step, one entry per slice. viewsList.Count later
			// sets the number of slice columns.
			ArrayList dateFilters = new ArrayList();
			ArrayList viewsList = new ArrayList();
			if (this.ddlTimeUnit2.EditValue.ToString() == "1") // 季度
			{
				// Date1 and Date2 are rounded to their quarters the same way as in GetCountTable1.
				// Month 7 gives quarter 3, for example.
				int Q1 = dt1.Month / 3;
				int year1 = dt1.Year;
				if (dt1.Month % 3 != 0)
				{
					Q1 += 1;
				}
				int Q2 = dt2.Month / 3;
				int year2 = dt2.Year;
				if (dt2.Month % 3 != 0)
				{
					Q2 += 1;
				}

				while (true)
				{
					dateFilters.Add(this.GetQuarterFilter(year1, Q1, dateField));
					viewsList.Add(year1 + "-Q" + Q1);

					// Because dt1 precedes dt2, the loop runs until it has emitted dt2's quarter,
					// and it always emits at least one. dt1 in 2023-11 and dt2 in 2024-02 give
					// 2023-Q4 and 2024-Q1.
					if (year1 >= year2 && Q1 >= Q2)
					{
						break;
					}

					// Advancing past quarter 4 wraps to quarter 1 of the next year.
					Q1 += 1;
					if (Q1 > 4)
					{
						Q1 = 1;
						year1 += 1;
					}
				}
			}
			else if (this.ddlTimeUnit2.EditValue.ToString() == "2") // 月
			{
				int month1 = dt1.Month;
				int year1 = dt1.Year;
				int month2 = dt2.Month;
				int year2 = dt2.Year;
				
				while (true)
				{
					// Uses the same text-based month filter as mode 1. The caption pads the month
					// so that it reads like "2024-03".
					dateFilters.Add(this.GetMonthFilter(year1, month1, dateField));
					viewsList.Add(year1.ToString() + "-" + month1.ToString().PadLeft(2, '0'));
					
					// Stops once dt2's month has been emitted. 2023-11 through 2024-02 gives four
					// columns.
					if (year1 >= year2 && month1 >= month2)
					{
						break;
					}

					month1 += 1;
					if (month1 > 12)
					{
						month1 = 1;
						year1 += 1;
					}
				}
			}
			else if (this.ddlTimeUnit2.EditValue.ToString() == "3") // 周
			{
				// Starts on the Monday of dt1's week, taking Sunday as the seventh day as
				// GetDateFilter does. It uses the same seven-day inclusive slices as the
				// same-period analysis and continues until a slice would start after dt2.
				int day = dt1.DayOfWeek == DayOfWeek.Sunday ? 7 : Convert.ToInt32(dt1.DayOfWeek);
				// Unlike mode 1, the last slice is not cut at Date2, so it can run up to six days
				// past it. A Wednesday Date1 starts the first slice two days earlier, on Monday.
				for (DateTime currentDate = dt1.AddDays(-(day - 1)); currentDate <= dt2; currentDate = currentDate.AddDays(7))
				{
					string dateFilter = string.Format("int({0})>=#{1}# And int({0})<=#{2}#",dateField, currentDate.ToString("yyyy-MM-dd"), currentDate.AddDays(6).ToString("yyyy-MM-dd"));
					dateFilters.Add(dateFilter);
					viewsList.Add(currentDate.ToString("yyyy-MM-dd") + "至" + currentDate.AddDays(6).ToString("yyyy-MM-dd"));
				}
			}
			else if (this.ddlTimeUnit2.EditValue.ToString() == "4") // 天
			{
				// Steps dt1 itself day by day, inclusive of dt2, so each day from Date1 through
				// Date2 gets one column.
				for (; dt1<=dt2; dt1=dt1.AddDays(1))
				{
					// Day filters compare the truncated date with a single day, so every record on
					// that day counts, whatever its time.
					string dateFilter = string.Format("int({0})=#{1}#", dateField, dt1.ToString("yyyy-MM-dd"));
					dateFilters.Add(dateFilter);
					viewsList.Add(dt1.ToString("yyyy-MM-dd"));
				}
			}

			dataTable.Columns.Add(this.lblTitle2.Text); // 第一列
			for (int i=0; i<viewsList.Count; i++)
			{
				// ddlTimeUnit2 has fixed designer items, so SelectedIndex points to the same unit
				// whose value chose the branch above.
				string showName = "第" + (i+1).ToString() + this.ddlTimeUnit2.Properties.Items[this.ddlTimeUnit2.SelectedIndex].Description;
				DataColumn dc = new DataColumn(showName);
				dc.Caption = showName + "(" + viewsList[i] + ")";
				dataTable.Columns.Add(dc);
			}
			// 对比数据
			dataTable.Columns.Add("总计");
			dataTable.Columns["总计"].ExtendedProperties.Add("Visible", false);

			DataRow lastRow = dataTable.NewRow();
			lastRow[0] = "数据";
			ArrayList resultContent = new ArrayList();
			decimal total = 0;
			int count = viewsList.Count;
			// Runs one query per slice, as GetCountTable1 does. A range of a whole year sliced by
			// day means one query for each day.
			for (int i=0; i<count; i++)
			{
				string queryn = query + " Where " + dateFilters[i].ToString() + attachFilter;
				decimal r = Convert.ToDecimal(AppObjects.AccessDB.GetValue(queryn, 0));
				total += r;
				resultContent.Add(r);
				lastRow[i+1] = r;
			}
			lastRow[dataTable.Columns.Count-1] = total;
			dataTable.Rows.Add(lastRow);

			lastRow = dataTable.NewRow();
			lastRow[0] = "环比";
			// Starts at 1 because the first slice has no predecessor. Its cell in this row stays
			// empty, and so does the total cell.
			for (int i=1; i<count; i++)
			{
				// c1 is the previous slice. Values 50 then 60 give (60-50)/50 = 0.2, shown as 20
				// percent, and either value being zero gives "#".
				decimal c1 = (decimal)resultContent[i-1];
				decimal c2 = (decimal)resultContent[i];
				if (c1 == 0 || c2 == 0)
				{
					lastRow[i+1] = "#";
				}
				else
				{
					lastRow[i+1] = ((c2-c1)/c1).ToString("p");
				}
			}
			dataTable.Rows.Add(lastRow);

			return dataTable;
		}

		/// <summary>
		/// Returns an inclusive day range for one calendar quarter. Year 2024, quarter 2 gives
		/// int(OrderDate)&gt;=#2024-04-01# And int(OrderDate)&lt;=#2024-06-30#.
		/// </summary>
		private string GetQuarterFilter(int year, int quarter, string fieldName)
		{
			DateTime dt1;
			DateTime dt2;
			if (quarter == 1)
			{
				dt1 = new DateTime(year, 1, 1);
				dt2 = new DateTime(year, 3, 31);
			}
			else if (quarter == 2)
			{
				dt1 = new DateTime(year, 4, 1);
				dt2 = new DateTime(year, 6, 30);
			}
			else if (quarter == 3)
			{
				dt1 = new DateTime(year, 7, 1);
				dt2 = new DateTime(year, 9, 30);
			}
			else
			{
				dt1 = new DateTime(year, 10, 1);
				dt2 = new DateTime(year, 12, 31);
			}
			// int() truncates the stored date-time to a whole day, so the inclusive end date
			// covers records made at any time on that day. Any quarter value other than 1 to 3
			// falls through to the fourth quarter.
			string dateFilter = string.Format("int({0})>=#{1}#", fieldName, dt1.ToString("yyyy-MM-dd"));
			dateFilter += " And ";
			dateFilter += string.Format("int({0})<=#{1}#", fieldName, dt2.ToString("yyyy-MM-dd"));
			return dateFilter;
		}

		/// <summary>
		/// Matches by formatted text instead of a day range, so the time of day never affects which
		/// month a record falls in.
		/// </summary>
		private string GetMonthFilter(int year, int month, string fieldName)
		{
			// Compares the date formatted as text, so the month must be zero-padded. Year 2024,
			// month 3 gives Format(OrderDate,'yyyy-MM')='2024-03'.
			return string.Format("Format({0},'yyyy-MM')='{1}-{2}'", fieldName, year, month.ToString().PadLeft(2, '0'));
		}

		private void DrawChart(DataTable dt, string titleText)
		{
			bool showLabel = false; // 是否显示每根柱形的值
			// The count includes the label and total columns. Twelve monthly slices give 14
			// columns and turn labels on, while four quarters give 6 and leave them off.
			if (dt.Columns.Count > 12)
			{
				showLabel = true;
			}
			Tools.DrawChart(this.chartControl1, dt, DevExpress.XtraCharts.ViewType.Bar, "Nature Colors", titleText, true, false, false, showLabel, 12);
		}

		private void btnExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// 保存
			System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog1.Filter = "Excel文件|*.xls";
			saveFileDialog1.Title = "将当前表格数据导出为Excel文件";
			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				// Exports what gridView1 currently shows, so the file matches the last successful
				// run.
				this.gridView1.ExportToXls(saveFileDialog1.FileName);
				if (Tools.ShowConfirm("是否要打开刚刚导出的Excel文件？"))
				{
					BraraTia.Utils.Api.ShellExecute(this.Handle, "Open", saveFileDialog1.FileName, null, null, 1); //以指定方式打开文件
				}
			}
			// The dialog is created on each click and disposed whether or not the user saved.
			saveFileDialog1.Dispose();
		}

		private void btnPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Tools.BeforeWork();

			try
			{
				// When printing is not available nothing happens. Exceptions are shown as a
				// message, so Tools.AfterWork still runs.
				if (this.chartControl1.IsPrintingAvailable)
				{
					// The preview shows the chart as it was drawn by the last successful run of
					// btnStart_ItemClick.
					this.chartControl1.ShowPrintPreview();
				}
			}
			catch (Exception E)
			{
				Tools.ShowError(E.Message);
			}

			Tools.AfterWork();
		}
	}
}
