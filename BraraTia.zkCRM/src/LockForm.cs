/*
 * A modal password prompt. A wrong entry shows an error, clears the box and keeps the dialog open.
 * Cancel or Esc closes it with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;

namespace BraraTia.zkCRM {
	/// <summary>
	/// 启动密码窗体：输入的密码与 AppSettings.Password 相同时返回 OK
	/// </summary>
	public class LockForm : DevExpress.XtraEditors.XtraForm {
		private DevExpress.XtraEditors.LabelControl lblPassword;
		private DevExpress.XtraEditors.TextEdit txtPassword;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;

		public LockForm() {
			InitializeComponent();
		}

		private void btnOk_Click(object sender, EventArgs e) {
			// The != test is an ordinal, case-sensitive comparison with no trimming, so a trailing
			// space fails.
			if (txtPassword.Text != AppSettings.Password) {
				Tools.ShowError("密码错误");
				txtPassword.Text = "";
				txtPassword.Focus();
				return;
			}
			// Setting DialogResult closes the modal dialog. Enter also reaches this handler
			// because btnOk is the AcceptButton.
			this.DialogResult = DialogResult.OK;
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent() {
			this.lblPassword = new DevExpress.XtraEditors.LabelControl();
			this.txtPassword = new DevExpress.XtraEditors.TextEdit();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(12, 18);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Text = "请输入密码：";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(90, 15);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Properties.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(170, 20);
			this.txtPassword.TabIndex = 0;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(104, 50);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "确定(&O)";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(185, 50);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "取消(&C)";
			// 
			// LockForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(274, 86);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LockForm";
			this.Text = "知客CRM创业版";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
