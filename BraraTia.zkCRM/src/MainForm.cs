/*
 * The MDI shell that every feature window opens inside. On load it opens the customer list and
 * records the outcome in formStatus. Toolbar buttons all go through ShowChild, which keeps at most
 * one child per form class. ShowCustomerScheduler instead keeps one scheduler window per customer
 * id, and it stores the last requested id in AppObjects.LastOpCustomerId.
 */
using System;
using System.Windows.Forms;
using BraraTia.zkCRM.Customer;
using BraraTia.zkCRM.Office;
using BraraTia.zkCRM.Sales;

namespace BraraTia.zkCRM {
	/// <summary>
	/// 主窗体：MDI 容器，工具栏打开各功能窗体
	/// </summary>
	public class MainForm : DevExpress.XtraEditors.XtraForm {
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem btnCustomerList;
		private DevExpress.XtraBars.BarButtonItem btnCustomerCard;
		private DevExpress.XtraBars.BarButtonItem btnCustomerVip;
		private DevExpress.XtraBars.BarButtonItem btnSalesAdvCount;

		/// <summary>
		/// 加载状态，StartPoint 等待它离开 Waiting
		/// </summary>
		public FormStatus formStatus = FormStatus.Waiting;

		public MainForm() {
			InitializeComponent();
		}

		#region MainForm_Load
		/// <summary>
		/// An exception from building or showing the first child is reported to the user rather
		/// than rethrown. The load is then marked Failed, so the waiter never stays on Waiting.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e) {
			try {
				ShowChild(new CustomerListForm());
				// Reached only after ShowChild returns without throwing.
				formStatus = FormStatus.Succeed;
			} catch (Exception ex) {
				formStatus = FormStatus.Failed;
				Tools.ShowError(ex.Message);
			}
		}
		#endregion

		#region 打开子窗体
		// 同类窗体已打开时激活它，否则作为子窗体打开 frm
		private void ShowChild(Form frm) {
			// The match is on exact runtime type. When a match exists, the freshly built frm is
			// disposed without being shown, and the existing window is brought forward.
			foreach (Form child in this.MdiChildren) {
				if (child.GetType() == frm.GetType()) {
					frm.Dispose();
					child.Activate();
					return;
				}
			}
			// Reached only when no open child has the same type.
			frm.MdiParent = this;
			frm.WindowState = FormWindowState.Maximized;
			frm.Show();
		}

		private void btnCustomerList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			ShowChild(new CustomerListForm());
		}

		private void btnCustomerCard_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			ShowChild(new CustomerCardForm());
		}

		private void btnCustomerVip_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			ShowChild(new CustomerVipForm());
		}

		private void btnSalesAdvCount_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			ShowChild(new SalesAdvCountForm());
		}

		/// <summary>
		/// 打开客户的行动记录
		/// </summary>
		public void ShowCustomerScheduler(int customerId) {
			// The id is stored before the lookup, so it updates even when an existing window is
			// reused.
			AppObjects.LastOpCustomerId = customerId;
			foreach (Form child in this.MdiChildren) {
				CustomerSchedulerForm frm = child as CustomerSchedulerForm;
				// Windows are matched by customer id, not by type. A different id opens an
				// additional scheduler alongside the existing ones.
				if (frm != null && frm.CustomerId == customerId) {
					frm.Activate();
					return;
				}
			}
			CustomerSchedulerForm scheduler = new CustomerSchedulerForm(customerId);
			scheduler.MdiParent = this;
			scheduler.WindowState = FormWindowState.Maximized;
			scheduler.Show();
		}
		#endregion

		/// <summary>
		/// Disposing components also releases barManager1, which was created inside that container.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnCustomerList = new DevExpress.XtraBars.BarButtonItem();
			this.btnCustomerCard = new DevExpress.XtraBars.BarButtonItem();
			this.btnCustomerVip = new DevExpress.XtraBars.BarButtonItem();
			this.btnSalesAdvCount = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.AllowCustomization = false;
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
			this.bar1});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnCustomerList,
			this.btnCustomerCard,
			this.btnCustomerVip,
			this.btnSalesAdvCount});
			this.barManager1.MaxItemId = 4;
			// 
			// bar1
			// 
			this.bar1.BarName = "Tools";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.btnCustomerList),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnCustomerCard),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnCustomerVip, true),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnSalesAdvCount)});
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "工具栏";
			// 
			// btnCustomerList
			// 
			this.btnCustomerList.Caption = "客户资料管理";
			this.btnCustomerList.Id = 0;
			this.btnCustomerList.Name = "btnCustomerList";
			this.btnCustomerList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCustomerList_ItemClick);
			// 
			// btnCustomerCard
			// 
			this.btnCustomerCard.Caption = "客户名片";
			this.btnCustomerCard.Id = 1;
			this.btnCustomerCard.Name = "btnCustomerCard";
			this.btnCustomerCard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCustomerCard_ItemClick);
			// 
			// btnCustomerVip
			// 
			this.btnCustomerVip.Caption = "二八定律";
			this.btnCustomerVip.Id = 2;
			this.btnCustomerVip.Name = "btnCustomerVip";
			this.btnCustomerVip.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCustomerVip_ItemClick);
			// 
			// btnSalesAdvCount
			// 
			this.btnSalesAdvCount.Caption = "同比环比";
			this.btnSalesAdvCount.Id = 3;
			this.btnSalesAdvCount.Name = "btnSalesAdvCount";
			this.btnSalesAdvCount.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSalesAdvCount_ItemClick);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1024, 700);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.IsMdiContainer = true;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "知客CRM创业版";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.MainForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
