/*
 * Modal dialog that asks for a name. OK closes it with DialogResult.OK only when the trimmed text
 * is non-empty and has none of the characters forbidden in Windows file names. Cancel closes it
 * through CancelButton.
 */
using System;
using System.Windows.Forms;

namespace BraraTia.Controls
{
	/// <summary>
	/// 输入名称的对话框
	/// </summary>
	public class NameForm : DevExpress.XtraEditors.XtraForm
	{
		private DevExpress.XtraEditors.LabelControl lblName;
		private DevExpress.XtraEditors.TextEdit txtName;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;

		public NameForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 输入的名称（去掉首尾空格）
		/// </summary>
		public string Value
		{
			get { return txtName.Text.Trim(); }
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// 名称用于文件名
			if (Value == "" || Value.IndexOfAny("\\/:*?\"<>|".ToCharArray()) >= 0)
			{
				BraraTia.zkCRM.Tools.ShowInfo("请输入名称，名称中不能有 \\ / : * ? \" < > | 等字符");
				txtName.Focus();
				return;
			}
			// Setting DialogResult closes the dialog. A rejected name returns earlier, which keeps
			// the dialog open with focus on the text box.
			this.DialogResult = DialogResult.OK;
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.lblName = new DevExpress.XtraEditors.LabelControl();
			this.txtName = new DevExpress.XtraEditors.TextEdit();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(12, 18);
			this.lblName.Name = "lblName";
			this.lblName.Text = "名称：";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(60, 15);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(200, 20);
			this.txtName.TabIndex = 0;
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
			// NameForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(274, 86);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NameForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "输入名称";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
