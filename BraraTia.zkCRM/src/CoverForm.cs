/*
 * Borderless splash form that shows a title and a loading line. Its progress bar, with a maximum
 * of 7, is public so other code can advance it.
 */
namespace BraraTia.zkCRM {
	/// <summary>
	/// 启动画面，StartPoint 逐步推进 prgProgress
	/// </summary>
	public class CoverForm : DevExpress.XtraEditors.XtraForm {
		private DevExpress.XtraEditors.LabelControl lblTitle;
		private DevExpress.XtraEditors.LabelControl lblLoading;
		public DevExpress.XtraEditors.ProgressBarControl prgProgress;

		public CoverForm() {
			InitializeComponent();
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent() {
			this.lblTitle = new DevExpress.XtraEditors.LabelControl();
			this.lblLoading = new DevExpress.XtraEditors.LabelControl();
			this.prgProgress = new DevExpress.XtraEditors.ProgressBarControl();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Appearance.Font = new System.Drawing.Font("Tahoma", 36F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Appearance.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Location = new System.Drawing.Point(60, 190);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Text = "知客CRM创业版";
			// 
			// lblLoading
			// 
			this.lblLoading.Appearance.ForeColor = System.Drawing.Color.White;
			this.lblLoading.Location = new System.Drawing.Point(66, 270);
			this.lblLoading.Name = "lblLoading";
			this.lblLoading.Text = "正在启动，请稍候……";
			// 
			// prgProgress
			// 
			this.prgProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.prgProgress.Name = "prgProgress";
			this.prgProgress.Properties.Maximum = 7;
			this.prgProgress.Size = new System.Drawing.Size(800, 18);
			this.prgProgress.TabIndex = 0;
			// 
			// CoverForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(800, 555);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblLoading);
			this.Controls.Add(this.prgProgress);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "CoverForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "知客CRM创业版";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
