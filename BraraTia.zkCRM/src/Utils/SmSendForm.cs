/*
 * Sends a text message to one or more numbers, and queries the account balance, through
 * AppObjects.sms. Load copies the public Mobile and Content fields into the editors. The send
 * button validates the input and passes both texts to a background worker, which hashes the stored
 * account and password with GetMD5 and calls the gateway. Each worker's completion handler hides
 * the marquee bar, re-enables both buttons and shows the reply. The two workers share the progress
 * bar, the buttons and the same credential hashing.
 */
namespace BraraTia.zkCRM.Utils
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Security.Cryptography;
    using System.Text;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    public class SmSendForm : XtraForm
    {
        /// <summary>
        /// Holds the tooltip controller, because ttc is created with it, so Dispose releases ttc
        /// together with the form.
        /// </summary>
        private IContainer components;
        private PictureBox pictureBox1;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private PanelControl panelControl1;
        private TextEdit txtMobile;
        private MemoEdit txtContent;
        private LabelControl labelControl4;
        private LabelControl labelControl3;
        private SimpleButton btnOk;
        private SimpleButton btnClose;
        private SimpleButton btnBalance;
        /// <summary>
        /// One controller serves the validation hints and the send results alike, and each hint
        /// closes after 3000 ms because of AutoPopDelay.
        /// </summary>
        private ToolTipController ttc;
        private MarqueeProgressBarControl mpb;
        private BackgroundWorker bgwGetBalance;
        private BackgroundWorker bgwSendSMS;

        protected override void Dispose(bool disposing)
        {
            // Only the container is disposed here, and the base call then releases the child
            // controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the dialog and wires the events for Load, the btnOk and btnBalance clicks, and
        /// DoWork and RunWorkerCompleted on both workers. btnClose has no click handler and closes
        /// the dialog through DialogResult.Cancel, which CancelButton also maps to Escape.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SmSendForm));
            SuperToolTip superToolTip1 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem1 = new ToolTipTitleItem();
            ToolTipItem toolTipItem1 = new ToolTipItem();
            pictureBox1 = new PictureBox();
            labelControl1 = new LabelControl();
            labelControl2 = new LabelControl();
            panelControl1 = new PanelControl();
            mpb = new MarqueeProgressBarControl();
            txtContent = new MemoEdit();
            labelControl4 = new LabelControl();
            labelControl3 = new LabelControl();
            txtMobile = new TextEdit();
            btnOk = new SimpleButton();
            btnClose = new SimpleButton();
            btnBalance = new SimpleButton();
            ttc = new ToolTipController(components);
            bgwGetBalance = new BackgroundWorker();
            bgwSendSMS = new BackgroundWorker();
            ((ISupportInitialize)pictureBox1).BeginInit();
            ((ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((ISupportInitialize)mpb.Properties).BeginInit();
            ((ISupportInitialize)txtContent.Properties).BeginInit();
            ((ISupportInitialize)txtMobile.Properties).BeginInit();
            SuspendLayout();
            // pictureBox1
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(12, 12);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(33, 33);
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // labelControl1
            labelControl1.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
            labelControl1.Appearance.Options.UseFont = true;
            labelControl1.Location = new Point(51, 12);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(39, 13);
            labelControl1.TabIndex = 0;
            labelControl1.Text = "发短信";
            // labelControl2
            labelControl2.Location = new Point(51, 31);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new Size(300, 13);
            labelControl2.TabIndex = 1;
            labelControl2.Text = "在配置好短信账号后可以在此发短信，该功能需要联网。";
            // panelControl1
            panelControl1.Controls.Add(mpb);
            panelControl1.Controls.Add(txtContent);
            panelControl1.Controls.Add(labelControl4);
            panelControl1.Controls.Add(labelControl3);
            panelControl1.Controls.Add(txtMobile);
            panelControl1.Location = new Point(12, 51);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new Size(357, 173);
            panelControl1.TabIndex = 2;
            // mpb
            mpb.EditValue = 0;
            mpb.Location = new Point(69, 141);
            mpb.Name = "mpb";
            mpb.Properties.ProgressAnimationMode = DevExpress.Utils.Drawing.ProgressAnimationMode.PingPong;
            mpb.Properties.ReadOnly = true;
            mpb.Size = new Size(270, 18);
            mpb.TabIndex = 4;
            mpb.Visible = false;
            // txtContent
            txtContent.Location = new Point(69, 41);
            txtContent.Name = "txtContent";
            txtContent.Size = new Size(272, 94);
            txtContent.TabIndex = 3;
            // labelControl4
            labelControl4.Location = new Point(15, 44);
            labelControl4.Name = "labelControl4";
            labelControl4.Size = new Size(48, 13);
            labelControl4.TabIndex = 2;
            labelControl4.Text = "短信内容";
            // labelControl3
            labelControl3.Location = new Point(15, 18);
            labelControl3.Name = "labelControl3";
            labelControl3.Size = new Size(48, 13);
            labelControl3.TabIndex = 0;
            labelControl3.Text = "目标手机";
            // txtMobile
            txtMobile.Location = new Point(69, 15);
            txtMobile.Name = "txtMobile";
            txtMobile.Size = new Size(272, 20);
            toolTipTitleItem1.Text = "提示";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "多个手机号请用半角逗号(,)分隔";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            txtMobile.SuperTip = superToolTip1;
            txtMobile.TabIndex = 1;
            // btnOk
            btnOk.Location = new Point(213, 230);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 3;
            btnOk.Text = "发送(&S)";
            btnOk.Click += new EventHandler(btnOk_Click);
            // btnClose
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Location = new Point(294, 230);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.TabIndex = 4;
            btnClose.Text = "关闭(&C)";
            // btnBalance
            btnBalance.Location = new Point(12, 230);
            btnBalance.Name = "btnBalance";
            btnBalance.Size = new Size(75, 23);
            btnBalance.TabIndex = 5;
            btnBalance.Text = "查询余额(&B)";
            btnBalance.Click += new EventHandler(btnBalance_Click);
            // ttc
            ttc.AutoPopDelay = 3000;
            ttc.Rounded = true;
            ttc.RoundRadius = 1;
            ttc.ShowBeak = true;
            // bgwGetBalance
            bgwGetBalance.DoWork += new DoWorkEventHandler(bgwGetBalance_DoWork);
            bgwGetBalance.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgwGetBalance_RunWorkerCompleted);
            // bgwSendSMS
            bgwSendSMS.DoWork += new DoWorkEventHandler(bgwSendSMS_DoWork);
            bgwSendSMS.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgwSendSMS_RunWorkerCompleted);
            // SmSendForm
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnClose;
            ClientSize = new Size(381, 262);
            Controls.Add(btnClose);
            Controls.Add(btnBalance);
            Controls.Add(btnOk);
            Controls.Add(panelControl1);
            Controls.Add(labelControl2);
            Controls.Add(labelControl1);
            Controls.Add(pictureBox1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SmSendForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "发短信";
            Load += new EventHandler(SmSendForm_Load);
            ((ISupportInitialize)pictureBox1).EndInit();
            ((ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            panelControl1.PerformLayout();
            ((ISupportInitialize)mpb.Properties).EndInit();
            ((ISupportInitialize)txtContent.Properties).EndInit();
            ((ISupportInitialize)txtMobile.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The caller sets these before showing the form. They are read only at Load, and edits in
        /// the form are never copied back to them.
        /// </summary>
        public string Mobile = "";
        public string Content = "";
        
        public SmSendForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set Mobile and Content before showing the form; they are copied into the editors here.
        /// </summary>
        private void SmSendForm_Load(object sender, EventArgs e)
        {
            txtMobile.Text = Mobile;
            txtContent.Text = Content;
        }

        /// <summary>
        /// Only empty fields are rejected, mobile first. The hint appears on the first empty field
        /// and it takes focus.
        /// </summary>
        private bool CheckValid()
        {
            if (txtMobile.Text == "")
            {
                ToolTipControllerShowEventArgs args = Tools.CreateShowArgs(ttc, "请输入目标手机号，多个手机号请用半角逗号(,)分隔。");
                ttc.ShowHint(args, txtMobile);
                txtMobile.Focus();
                return false;
            }
            if (txtContent.Text == "")
            {
                ToolTipControllerShowEventArgs args = Tools.CreateShowArgs(ttc, "请输入短信内容，支持长文本短信。");
                ttc.ShowHint(args, txtContent);
                txtContent.Focus();
                return false;
            }
            return true;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (!CheckValid())
            {
                return;
            }
            // Both buttons stay disabled until the worker completes, so neither worker is started
            // while busy and the two requests never overlap.
            mpb.Visible = true;
            btnOk.Enabled = false;
            btnBalance.Enabled = false;
            bgwSendSMS.RunWorkerAsync(txtMobile.Text + '\u0001' + txtContent.Text);
        }

        private void bgwSendSMS_DoWork(object sender, DoWorkEventArgs e)
        {
            String[] parameters = e.Argument.ToString().Split('\u0001');
            string mobile = parameters[0];
            string content = parameters[1];
            string account = AppSettings.GetValue("SmAccount");
            string password = AppSettings.GetValue("SmPassword");
            // The gateway gets the MD5 of account and password joined, not the plain password. The
            // balance query computes it the same way.
            string md5_password = GetMD5(account + password);
            try
            {
                // The three trailing empty strings fill the gateway's remaining parameters. The
                // reply reaches bgwSendSMS_RunWorkerCompleted through e.Result.
                e.Result = AppObjects.sms.mdSmsSend(account, md5_password, mobile, content, "", "", "");
            }
            catch
            {
                // Any exception becomes this fixed text. The balance handler compares against the
                // exact same string, so the two must stay identical.
                e.Result = "网络连接失败";
            }
        }

        private void bgwSendSMS_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This undoes the UI state set in btnOk_Click before the reply is inspected, so the
            // buttons come back whatever the outcome.
            mpb.Visible = false;
            btnOk.Enabled = true;
            btnBalance.Enabled = true;
            string rt = e.Result.ToString();            
            // A reply that begins with the current year's digits counts as success. Any other
            // reply, including the local network-failure text, is shown as the failure reason.
            if (rt.StartsWith(DateTime.Now.Year.ToString()))
            {
                ToolTipControllerShowEventArgs args1 = Tools.CreateShowArgs(ttc, "短信发送成功");
                ttc.ShowHint(args1, btnOk);
                return;
            }
            // On failure the reply itself is the hint body, under a fixed title, with an asterisk
            // icon, anchored top-left of the send button.
            ToolTipControllerShowEventArgs args2 = Tools.CreateShowArgs(ttc, "发送失败", rt
                , ToolTipIconType.Asterisk, ToolTipLocation.TopLeft);
            ttc.ShowHint(args2, btnOk);
        }

        public static string GetMD5(string source)
        {
            string hash = "";
            try
            {
                MD5 md5Hasher = System.Security.Cryptography.MD5.Create();
                // The source is encoded as UTF-8 before hashing, so non-ASCII characters in the
                // account or password affect the digest through their UTF-8 bytes.
                byte[] data = md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(source));
                // Each of the 16 hash bytes becomes two uppercase hex digits joined by dashes (47
                // characters). Removing the dashes leaves 32 characters.
                hash = BitConverter.ToString(data);
                hash = hash.Replace("-", "");
                return hash;
            }
            catch (Exception)
            {
                // If hashing throws, "0" is returned in place of a hash.
                return "0";                
            }
        }

        /// <summary>
        /// There is no validation here, because the balance query reads only the stored settings
        /// and not the editors.
        /// </summary>
        private void btnBalance_Click(object sender, EventArgs e)
        {
            mpb.Visible = true;
            btnBalance.Enabled = false;
            btnOk.Enabled = false;
            bgwGetBalance.RunWorkerAsync();
        }

        private void bgwGetBalance_DoWork(object sender, DoWorkEventArgs e)
        {
            string account = AppSettings.GetValue("SmAccount");
            string password = AppSettings.GetValue("SmPassword");
            string md5_password = GetMD5(account + password);
            try
            {
                e.Result = AppObjects.sms.balance(account, md5_password);
            }
            catch
            {
                e.Result = "网络连接失败";
            }
        }

        private void bgwGetBalance_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {            
            mpb.Visible = false;
            btnBalance.Enabled = true;
            btnOk.Enabled = true;
            string rt = e.Result.ToString();            
            // Only the exact failure text set in bgwGetBalance_DoWork is shown on its own. Any
            // other reply is shown unchanged after the balance prefix.
            if (rt=="网络连接失败")
            {
                Tools.ShowInfo(rt);
                return;
            }
            Tools.ShowInfo("您的短信账号余额为: " + rt);
        }
    }
}
