/*
 * A dialog for editing one appointment. The constructor fills the editors from
 * controller.EditedAppointmentCopy. OK validates the input, writes the values back into that copy,
 * and asks the controller to apply them only when something changed. Cancel leaves the copy
 * untouched.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraScheduler;

namespace BraraTia.zkCRM.Office
{
	/// <summary>
	/// 编辑一条行动记录：编辑 controller.EditedAppointmentCopy，确定且有修改时写回原记录
	/// </summary>
	public class AppointmentForm : DevExpress.XtraEditors.XtraForm
	{
		private DevExpress.XtraEditors.LabelControl lblSubject;
		private DevExpress.XtraEditors.LabelControl lblStart;
		private DevExpress.XtraEditors.LabelControl lblEnd;
		private DevExpress.XtraEditors.LabelControl lblDescription;
		private DevExpress.XtraEditors.TextEdit txtSubject;
		private DevExpress.XtraEditors.DateEdit dtStart;
		private DevExpress.XtraEditors.DateEdit dtEnd;
		private DevExpress.XtraEditors.MemoEdit txtDescription;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;

		/// <summary>
		/// Set once in the constructor. It supplies the editable copy and pushes accepted changes
		/// to the source appointment.
		/// </summary>
		private MyAppointmentFormController controller;

		public AppointmentForm(MyAppointmentFormController controller)
		{
			InitializeComponent();
			this.controller = controller;
			// Fields come from the copy, so nothing reaches the source record before OK.
			Appointment apt = controller.EditedAppointmentCopy;
			txtSubject.Text = apt.Subject;
			dtStart.DateTime = apt.Start;
			dtEnd.DateTime = apt.End;
			txtDescription.Text = apt.Description;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// A blank or whitespace-only subject keeps the form open.
			if (txtSubject.Text.Trim() == "")
			{
				Tools.ShowInfo("请输入主题");
				return;
			}
			// An equal start and end is allowed. Only an end strictly earlier is rejected, for
			// example 10:00 to 09:30.
			if (dtEnd.DateTime < dtStart.DateTime)
			{
				Tools.ShowInfo("结束时间不能早于开始时间");
				return;
			}
			Appointment apt = controller.EditedAppointmentCopy;
			// The subject is stored trimmed, so " Call " becomes "Call". The description is stored
			// as typed.
			apt.Subject = txtSubject.Text.Trim();
			apt.Start = dtStart.DateTime;
			apt.End = dtEnd.DateTime;
			apt.Description = txtDescription.Text;
			// Unchanged edits are not applied, but the dialog still returns OK.
			if (controller.IsAppointmentChanged())
			{
				controller.ApplyChanges();
			}
			this.DialogResult = DialogResult.OK;
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.lblSubject = new DevExpress.XtraEditors.LabelControl();
			this.lblStart = new DevExpress.XtraEditors.LabelControl();
			this.lblEnd = new DevExpress.XtraEditors.LabelControl();
			this.lblDescription = new DevExpress.XtraEditors.LabelControl();
			this.txtSubject = new DevExpress.XtraEditors.TextEdit();
			this.dtStart = new DevExpress.XtraEditors.DateEdit();
			this.dtEnd = new DevExpress.XtraEditors.DateEdit();
			this.txtDescription = new DevExpress.XtraEditors.MemoEdit();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// lblSubject
			// 
			this.lblSubject.Location = new System.Drawing.Point(12, 15);
			this.lblSubject.Name = "lblSubject";
			this.lblSubject.Text = "主题：";
			// 
			// txtSubject
			// 
			this.txtSubject.Location = new System.Drawing.Point(60, 12);
			this.txtSubject.Name = "txtSubject";
			this.txtSubject.Size = new System.Drawing.Size(320, 20);
			this.txtSubject.TabIndex = 0;
			// 
			// lblStart
			// 
			this.lblStart.Location = new System.Drawing.Point(12, 45);
			this.lblStart.Name = "lblStart";
			this.lblStart.Text = "开始：";
			// 
			// dtStart
			// 
			this.dtStart.Location = new System.Drawing.Point(60, 42);
			this.dtStart.Name = "dtStart";
			this.dtStart.Size = new System.Drawing.Size(120, 20);
			this.dtStart.TabIndex = 1;
			// 
			// lblEnd
			// 
			this.lblEnd.Location = new System.Drawing.Point(212, 45);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Text = "结束：";
			// 
			// dtEnd
			// 
			this.dtEnd.Location = new System.Drawing.Point(260, 42);
			this.dtEnd.Name = "dtEnd";
			this.dtEnd.Size = new System.Drawing.Size(120, 20);
			this.dtEnd.TabIndex = 2;
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(12, 75);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Text = "描述：";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(60, 72);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(320, 120);
			this.txtDescription.TabIndex = 3;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(224, 205);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 4;
			this.btnOk.Text = "确定(&O)";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(305, 205);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "取消(&C)";
			// 
			// AppointmentForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(394, 240);
			this.Controls.Add(this.lblSubject);
			this.Controls.Add(this.txtSubject);
			this.Controls.Add(this.lblStart);
			this.Controls.Add(this.dtStart);
			this.Controls.Add(this.lblEnd);
			this.Controls.Add(this.dtEnd);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AppointmentForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "行动记录";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
