/*
 * Shows one customer's action records from Customer_Action in a DevExpress scheduler and lets the
 * user add or edit them. On load the caption gets the customer's name, and BindAppointments turns
 * every row for CustomerId into an appointment that carries the row Id. The New button, the Open
 * button and a double-click all lead to EditAppointment. It opens the appointment dialog, writes
 * the edited fields back through SqlRecord when the user presses OK, and then rebinds so the
 * scheduler shows what is stored.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraScheduler;

namespace BraraTia.zkCRM.Office
{
	/// <summary>
	/// 客户的行动记录（Customer_Action）
	/// </summary>
	public class CustomerSchedulerForm : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem btnNew;
		private DevExpress.XtraBars.BarButtonItem btnOpen;
		private DevExpress.XtraScheduler.SchedulerControl schedulerControl1;

		/// <summary>
		/// Fixed at construction; it filters the loaded rows and is written into every saved
		/// record.
		/// </summary>
		public readonly int CustomerId;

		public CustomerSchedulerForm(int customerId)
		{
			CustomerId = customerId;
			InitializeComponent();
		}

		private void CustomerSchedulerForm_Load(object sender, EventArgs e)
		{
			this.Text = "行动记录 - " + new SqlRecord("Customer_List", CustomerId)["Name"];
			BindAppointments();
		}

		private void BindAppointments()
		{
			// Only this customer's rows are read, ordered by StartDate.
			DataTable dt = AppObjects.AccessDB.GetDataTable("Customer_Action", SqlHelper.GetSelectString("Customer_Action", "*", "CustomerId=" + CustomerId, "StartDate"));
			Appointment[] list = new Appointment[dt.Rows.Count];
			for (int i = 0; i < list.Length; i++)
			{
				DataRow r = dt.Rows[i];
				list[i] = new Appointment();
				// The row Id travels with the appointment so EditAppointment can save back to the
				// same record.
				list[i].Id = Convert.ToInt32(r["Id"]);
				list[i].Subject = r["Subject"].ToString();
				list[i].Description = r["Description"].ToString();
				list[i].Start = (DateTime)r["StartDate"];
				list[i].End = (DateTime)r["EndDate"];
			}
			// Clearing first lets a rebind after a save replace the appointments instead of
			// duplicating them.
			schedulerControl1.Appointments.Clear();
			schedulerControl1.Appointments.AddRange(list);
		}

		// 编辑行动记录，确定时保存到 Customer_Action
		private void EditAppointment(Appointment apt)
		{
			AppointmentForm dlg = new AppointmentForm(new MyAppointmentFormController(schedulerControl1, apt));
			bool ok = dlg.ShowDialog(this) == DialogResult.OK;
			dlg.Dispose();
			if (!ok) return;
			// A new appointment has a null Id, which becomes 0, the value the other forms pass to
			// SqlRecord when they insert a new row.
			SqlRecord rec = new SqlRecord("Customer_Action", apt.Id == null ? 0 : (int)apt.Id);
			rec["CustomerId"] = CustomerId;
			rec["Subject"] = apt.Subject;
			rec["Description"] = apt.Description;
			rec["StartDate"] = apt.Start;
			rec["EndDate"] = apt.End;
			if (!rec.Save())
			{
				Tools.ShowError("行动记录保存失败");
			}
			// The rebind runs even after a failed save, so the scheduler drops unsaved edits and
			// shows only stored rows.
			BindAppointments();
		}

		private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Appointment apt = new Appointment();
			// Start and end are both midnight today, so a new action starts with zero length until
			// edited.
			apt.Start = apt.End = DateTime.Today;
			EditAppointment(apt);
		}

		private void btnOpen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Open reuses the double-click handler; the ItemClickEventArgs passes through as plain
			// EventArgs.
			schedulerControl1_DoubleClick(sender, e);
		}

		private void schedulerControl1_DoubleClick(object sender, EventArgs e)
		{
			// With no selection nothing happens; with several, only the first is edited.
			if (schedulerControl1.SelectedAppointments.Count > 0)
			{
				EditAppointment(schedulerControl1.SelectedAppointments[0]);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnNew = new DevExpress.XtraBars.BarButtonItem();
			this.btnOpen = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.schedulerControl1 = new DevExpress.XtraScheduler.SchedulerControl();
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
			this.btnNew,
			this.btnOpen});
			this.barManager1.MaxItemId = 2;
			// 
			// bar1
			// 
			this.bar1.BarName = "Tools";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnOpen)});
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "工具栏";
			// 
			// btnNew
			// 
			this.btnNew.Caption = "新建";
			this.btnNew.Id = 0;
			this.btnNew.Name = "btnNew";
			this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
			// 
			// btnOpen
			// 
			this.btnOpen.Caption = "打开";
			this.btnOpen.Id = 1;
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnOpen_ItemClick);
			// 
			// schedulerControl1
			// 
			this.schedulerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.schedulerControl1.Name = "schedulerControl1";
			this.schedulerControl1.TabIndex = 0;
			this.schedulerControl1.DoubleClick += new System.EventHandler(this.schedulerControl1_DoubleClick);
			// 
			// CustomerSchedulerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(700, 450);
			this.Controls.Add(this.schedulerControl1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "CustomerSchedulerForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "行动记录";
			this.Load += new System.EventHandler(this.CustomerSchedulerForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
