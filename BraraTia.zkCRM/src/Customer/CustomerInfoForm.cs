/*
 * A WinForms dialog that loads, edits and saves one customer record. On Load it picks a source
 * customer (Id when editing, otherwise CloneId) and fills the text boxes, type combos, rank, photo
 * and custom fields from it; the memo day is read only when editing. On OK it writes everything
 * back into a Customer_List record, then saves the photo and the Customer_MemoDay row, which need
 * the customer Id. Only then does it set DialogResult to OK. The m_TextFields and m_TypeFields
 * arrays pair by index with the TextEdits and TypeEdits properties, so both sides must keep the
 * same order.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BraraTia.Utils;

namespace BraraTia.zkCRM.Customer
{
	/// <summary>
	/// 客户资料窗口：Id 为 0 时新增客户（CloneId 不为 0 时从该客户复制资料），确定时保存后返回 OK
	/// </summary>
	public class CustomerInfoForm : DevExpress.XtraEditors.XtraForm
	{
        private System.ComponentModel.IContainer components;
        #region UI控件
        /// <summary>
        /// Image list shared by the three type combos and by the custom field controls that
        /// BuildControls creates.
        /// </summary>
        private DevExpress.Utils.ImageCollection SmallImages;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.TextEdit txtName;
        private DevExpress.XtraEditors.TextEdit txtMobile;
        private DevExpress.XtraEditors.TextEdit txtTel;
        private DevExpress.XtraEditors.TextEdit txtFax;
        private DevExpress.XtraEditors.TextEdit txtEmail;
        private DevExpress.XtraEditors.TextEdit txtWeb;
        private DevExpress.XtraEditors.TextEdit txtPostalCode;
        private DevExpress.XtraEditors.TextEdit txtAddress;
        private DevExpress.XtraEditors.MemoEdit txtDescription;
        private DevExpress.XtraEditors.ImageComboBoxEdit ddlType;
        private DevExpress.XtraEditors.ImageComboBoxEdit ddlOriginType;
        private DevExpress.XtraEditors.ImageComboBoxEdit ddlAreaType;
        private DevExpress.XtraEditors.TrackBarControl tbRank;
        private DevExpress.XtraEditors.CheckEdit chkMemoDay;
        private DevExpress.XtraEditors.DateEdit dtMemoDay;
        private DevExpress.XtraEditors.PictureEdit picPhoto;
        private DevExpress.XtraEditors.SimpleButton btnBrowse;
        private DevExpress.XtraEditors.XtraScrollableControl scrCustomFields;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        #endregion
        /// <summary>
        /// Customer being edited; 0 means a new customer. After a successful save of a new
        /// customer, it holds the new row's Id.
        /// </summary>
        public int Id;
        /// <summary>
        /// Customer to copy from when Id is 0; ignored when Id is greater than 0.
        /// </summary>
        public int CloneId;
        private byte[] m_Photo; //---照片数据，没有照片时为 null
        private int m_MemoDayId; //---客户纪念日记录的 Id，没有时为 0
        /// <summary>
        /// Column names matched by position to TextEdits, so entry i is read into and written from
        /// text box i.
        /// </summary>
        private static readonly string[] m_TextFields = { "Name", "Mobile", "Tel", "Fax", "Email", "Web", "PostalCode", "Address", "Description" };
        private static readonly string[] m_TypeFields = { "Type", "OriginType", "AreaType" };

        #region 构造器
        public CustomerInfoForm()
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

        #region CustomerInfoForm_Load
        /// <summary>
        /// 编辑时读入该客户，新增时从 CloneId 的客户复制（纪念日不复制）
        /// </summary>
        private void CustomerInfoForm_Load(object sender, EventArgs e)
        {
            // For example, Id=0 and CloneId=7 loads customer 7's fields, but the title and memo
            // day stay as for a new customer.
            int sourceId = Id > 0 ? Id : CloneId;
            TextEdit[] texts = this.TextEdits;
            ImageComboBoxEdit[] ddls = this.TypeEdits;
            string[] tableNames = { "Customer_Type", "Customer_OriginType", "Customer_AreaType" };
            SqlRecord record = new SqlRecord("Customer_List", sourceId);
            for (int i = 0; i < ddls.Length; i++)
            {
                // Each combo is filled from its lookup table with the source customer's stored
                // type selected, or "0" when there is no source.
                Tools.FillImageComboBoxList(ddls[i], tableNames[i], sourceId > 0 ? record[m_TypeFields[i]].ToString() : "0");
            }
            if (sourceId > 0)
            {
                for (int i = 0; i < texts.Length; i++)
                {
                    texts[i].Text = record[m_TextFields[i]].ToString();
                }
                // Convert.ToInt32 throws if the stored Rank is DBNull.
                tbRank.Value = Convert.ToInt32(record["Rank"]);
                m_Photo = record["Photo"] as byte[];
            }
            if (m_Photo != null)
                Tools.SetImage(picPhoto, m_Photo);
            else
                Tools.SetImage(picPhoto, AppStrings.DefaultPhoto);
            // Default date shown when the customer has no memo day or the check box is later
            // ticked.
            dtMemoDay.DateTime = DateTime.Today;
            if (Id > 0)
            {
                this.Text = "编辑客户";
                // Later code treats m_MemoDayId as 0 when the customer has no memo row, which
                // decides between insert, update and delete on save.
                m_MemoDayId = (int)AppObjects.AccessDB.GetValue(SqlHelper.GetSelectString("Customer_MemoDay", "Id", "CustomerId=" + Id, "Id"), 0);
                object memoDate = new SqlRecord("Customer_MemoDay", m_MemoDayId)["MemoDate"];
                // The type test covers both a missing memo row and a null date, leaving the check
                // box cleared.
                if (memoDate is DateTime)
                {
                    chkMemoDay.Checked = true;
                    dtMemoDay.DateTime = (DateTime)memoDate;
                }
            }
            // Custom fields are built from sourceId, so a clone also copies the source customer's
            // custom values.
            Tools.BuildControls(scrCustomFields, SmallImages, "Customer_List", sourceId);
        }
        #endregion

        /// <summary>
        /// Builds a new array on each call; its order must match m_TextFields.
        /// </summary>
        private TextEdit[] TextEdits
        {
            get { return new TextEdit[] { txtName, txtMobile, txtTel, txtFax, txtEmail, txtWeb, txtPostalCode, txtAddress, txtDescription }; }
        }

        /// <summary>
        /// Order must match m_TypeFields and the table names used in Load.
        /// </summary>
        private ImageComboBoxEdit[] TypeEdits
        {
            get { return new ImageComboBoxEdit[] { ddlType, ddlOriginType, ddlAreaType }; }
        }

        #region btnBrowse_Click
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "图片文件|*.jpg;*.jpeg;*.png;*.gif;*.bmp|所有文件|*.*";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // m_Photo changes only if SetImage accepts the bytes; on ArgumentException the
                // previous photo is kept.
                byte[] photo = FileHelper.GetFileBytes(dlg.FileName);
                try
                {
                    Tools.SetImage(picPhoto, photo);
                    m_Photo = photo;
                }
                catch (ArgumentException)
                {
                    Tools.ShowError("所选文件不是有效的图片");
                }
            }
            dlg.Dispose();
        }
        #endregion

        #region btnOk_Click
        /// <summary>
        /// 保存客户资料、照片和纪念日；新客户先插入 Customer_List，调用者以最大 Id 取回该客户
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            if (name == "")
            {
                Tools.ShowInfo("请输入客户名称");
                txtName.Focus();
                return;
            }
            SqlRecord record = new SqlRecord("Customer_List", Id);
            TextEdit[] texts = this.TextEdits;
            ImageComboBoxEdit[] ddls = this.TypeEdits;
            string fullText = "";
            for (int i = 0; i < texts.Length; i++)
            {
                // The untrimmed text is stored here; Name is overwritten with the trimmed value
                // just below.
                record[m_TextFields[i]] = texts[i].Text;
                // FullText joins the values with no separator. For example, Name "A", Mobile "1",
                // others empty and a type with text "VIP" gives "A1VIP".
                fullText += texts[i].Text;
            }
            record["Name"] = name;
            for (int i = 0; i < ddls.Length; i++)
            {
                int typeId = Convert.ToInt32(ddls[i].EditValue);
                record[m_TypeFields[i]] = typeId;
                // A combo value of 0 means nothing is selected, so its display text is left out of
                // FullText.
                if (typeId > 0) fullText += ddls[i].Text;
            }
            record["Rank"] = tbRank.Value;
            record["FullText"] = fullText;
            // Names starting with "重庆" get "C"; all others get the upper-cased first letter that
            // SpellHelper returns for their first character.
            record["Alpha"] = (name.StartsWith("重庆") ? "C" : SpellHelper.GetFirstLetters(name.Substring(0, 1))).ToUpper();
            if (Id == 0)
            {
                // Title and CreateDate are set only on insert, so editing keeps the original
                // values.
                record["Title"] = Tools.GetFlowNumber("Customer");
                record["CreateDate"] = DateTime.Now;
            }
            // Custom field values are copied into the record before Save, so they go in the same
            // write.
            Tools.SaveCustomFieldValues(scrCustomFields, record);
            if (!record.Save())
            {
                Tools.ShowError("保存客户资料失败");
                return;
            }
            if (Id == 0)
                Id = (int)AppObjects.AccessDB.GetMaxValue("Customer_List", "Id");
            if (m_Photo != null)
                AppObjects.AccessDB.UpdateBinaryFieldValue("Customer_List", "Photo", m_Photo, "Id=" + Id);
            // Checked with no memo row inserts one linked by CustomerId; checked with a row
            // updates its date; unchecked with a row deletes it.
            SqlRecord memo = new SqlRecord("Customer_MemoDay", m_MemoDayId);
            if (chkMemoDay.Checked)
            {
                if (m_MemoDayId == 0)
                    memo["CustomerId"] = Id;
                memo["MemoDate"] = dtMemoDay.DateTime.Date;
                memo.Save();
            }
            else if (m_MemoDayId > 0)
            {
                memo.Delete();
            }
            // Reached only after the customer record saved, which closes the modal dialog with OK.
            this.DialogResult = DialogResult.OK;
        }
        #endregion

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// With btnCancel's DialogResult and CancelButton set, Esc or Cancel closes the form as
        /// Cancel without saving. The Load handler is attached at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerInfoForm));
            this.SmallImages = new DevExpress.Utils.ImageCollection(this.components);
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.txtName = new DevExpress.XtraEditors.TextEdit();
            this.txtMobile = new DevExpress.XtraEditors.TextEdit();
            this.txtTel = new DevExpress.XtraEditors.TextEdit();
            this.txtFax = new DevExpress.XtraEditors.TextEdit();
            this.txtEmail = new DevExpress.XtraEditors.TextEdit();
            this.txtWeb = new DevExpress.XtraEditors.TextEdit();
            this.txtPostalCode = new DevExpress.XtraEditors.TextEdit();
            this.txtAddress = new DevExpress.XtraEditors.TextEdit();
            this.txtDescription = new DevExpress.XtraEditors.MemoEdit();
            this.ddlType = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.ddlOriginType = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.ddlAreaType = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.tbRank = new DevExpress.XtraEditors.TrackBarControl();
            this.chkMemoDay = new DevExpress.XtraEditors.CheckEdit();
            this.dtMemoDay = new DevExpress.XtraEditors.DateEdit();
            this.picPhoto = new DevExpress.XtraEditors.PictureEdit();
            this.btnBrowse = new DevExpress.XtraEditors.SimpleButton();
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
            this.labelControl1.Text = "客户名称";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(12, 41);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(60, 14);
            this.labelControl2.Text = "手机";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(12, 67);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(60, 14);
            this.labelControl3.Text = "电话";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(12, 93);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(60, 14);
            this.labelControl4.Text = "传真";
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(12, 119);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(60, 14);
            this.labelControl5.Text = "电子邮件";
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(12, 145);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(60, 14);
            this.labelControl6.Text = "网址";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(12, 171);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(60, 14);
            this.labelControl7.Text = "邮政编码";
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(12, 197);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(60, 14);
            this.labelControl8.Text = "地址";
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(12, 223);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(60, 14);
            this.labelControl9.Text = "备注";
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(306, 15);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(60, 14);
            this.labelControl10.Text = "客户类型";
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(306, 41);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(60, 14);
            this.labelControl11.Text = "客户来源";
            // 
            // labelControl12
            // 
            this.labelControl12.Location = new System.Drawing.Point(306, 67);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(60, 14);
            this.labelControl12.Text = "客户区域";
            // 
            // labelControl13
            // 
            this.labelControl13.Location = new System.Drawing.Point(306, 99);
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Size = new System.Drawing.Size(60, 14);
            this.labelControl13.Text = "客户评分";
            // 
            // labelControl14
            // 
            this.labelControl14.Location = new System.Drawing.Point(12, 292);
            this.labelControl14.Name = "labelControl14";
            this.labelControl14.Size = new System.Drawing.Size(120, 14);
            this.labelControl14.Text = "自定义信息";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(78, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(210, 20);
            this.txtName.TabIndex = 0;
            // 
            // txtMobile
            // 
            this.txtMobile.Location = new System.Drawing.Point(78, 38);
            this.txtMobile.Name = "txtMobile";
            this.txtMobile.Size = new System.Drawing.Size(210, 20);
            this.txtMobile.TabIndex = 1;
            // 
            // txtTel
            // 
            this.txtTel.Location = new System.Drawing.Point(78, 64);
            this.txtTel.Name = "txtTel";
            this.txtTel.Size = new System.Drawing.Size(210, 20);
            this.txtTel.TabIndex = 2;
            // 
            // txtFax
            // 
            this.txtFax.Location = new System.Drawing.Point(78, 90);
            this.txtFax.Name = "txtFax";
            this.txtFax.Size = new System.Drawing.Size(210, 20);
            this.txtFax.TabIndex = 3;
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(78, 116);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(210, 20);
            this.txtEmail.TabIndex = 4;
            // 
            // txtWeb
            // 
            this.txtWeb.Location = new System.Drawing.Point(78, 142);
            this.txtWeb.Name = "txtWeb";
            this.txtWeb.Size = new System.Drawing.Size(210, 20);
            this.txtWeb.TabIndex = 5;
            // 
            // txtPostalCode
            // 
            this.txtPostalCode.Location = new System.Drawing.Point(78, 168);
            this.txtPostalCode.Name = "txtPostalCode";
            this.txtPostalCode.Size = new System.Drawing.Size(210, 20);
            this.txtPostalCode.TabIndex = 6;
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(78, 194);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(510, 20);
            this.txtAddress.TabIndex = 13;
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(78, 220);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(510, 60);
            this.txtDescription.TabIndex = 14;
            // 
            // ddlType
            // 
            this.ddlType.Location = new System.Drawing.Point(372, 12);
            this.ddlType.Name = "ddlType";
            this.ddlType.Properties.SmallImages = this.SmallImages;
            this.ddlType.Size = new System.Drawing.Size(116, 20);
            this.ddlType.TabIndex = 7;
            // 
            // ddlOriginType
            // 
            this.ddlOriginType.Location = new System.Drawing.Point(372, 38);
            this.ddlOriginType.Name = "ddlOriginType";
            this.ddlOriginType.Properties.SmallImages = this.SmallImages;
            this.ddlOriginType.Size = new System.Drawing.Size(116, 20);
            this.ddlOriginType.TabIndex = 8;
            // 
            // ddlAreaType
            // 
            this.ddlAreaType.Location = new System.Drawing.Point(372, 64);
            this.ddlAreaType.Name = "ddlAreaType";
            this.ddlAreaType.Properties.SmallImages = this.SmallImages;
            this.ddlAreaType.Size = new System.Drawing.Size(116, 20);
            this.ddlAreaType.TabIndex = 9;
            // 
            // tbRank
            // 
            this.tbRank.Location = new System.Drawing.Point(366, 92);
            this.tbRank.Name = "tbRank";
            this.tbRank.Properties.ShowValueToolTip = true;
            this.tbRank.Size = new System.Drawing.Size(128, 42);
            this.tbRank.TabIndex = 10;
            // 
            // chkMemoDay
            // 
            this.chkMemoDay.Location = new System.Drawing.Point(304, 142);
            this.chkMemoDay.Name = "chkMemoDay";
            this.chkMemoDay.Properties.Caption = "纪念日";
            this.chkMemoDay.Size = new System.Drawing.Size(66, 20);
            this.chkMemoDay.TabIndex = 11;
            // 
            // dtMemoDay
            // 
            this.dtMemoDay.Location = new System.Drawing.Point(372, 142);
            this.dtMemoDay.Name = "dtMemoDay";
            this.dtMemoDay.Size = new System.Drawing.Size(116, 20);
            this.dtMemoDay.TabIndex = 12;
            // 
            // picPhoto
            // 
            this.picPhoto.Location = new System.Drawing.Point(498, 12);
            this.picPhoto.Name = "picPhoto";
            this.picPhoto.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.picPhoto.Size = new System.Drawing.Size(90, 120);
            this.picPhoto.TabIndex = 16;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(498, 140);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(90, 23);
            this.btnBrowse.TabIndex = 17;
            this.btnBrowse.Text = "浏览...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // scrCustomFields
            // 
            this.scrCustomFields.Location = new System.Drawing.Point(12, 310);
            this.scrCustomFields.Name = "scrCustomFields";
            this.scrCustomFields.Size = new System.Drawing.Size(576, 150);
            this.scrCustomFields.TabIndex = 15;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(432, 472);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 18;
            this.btnOk.Text = "确定(&O)";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(513, 472);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "取消(&C)";
            // 
            // CustomerInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(600, 507);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.labelControl10);
            this.Controls.Add(this.labelControl11);
            this.Controls.Add(this.labelControl12);
            this.Controls.Add(this.labelControl13);
            this.Controls.Add(this.labelControl14);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.txtMobile);
            this.Controls.Add(this.txtTel);
            this.Controls.Add(this.txtFax);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.txtWeb);
            this.Controls.Add(this.txtPostalCode);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.ddlType);
            this.Controls.Add(this.ddlOriginType);
            this.Controls.Add(this.ddlAreaType);
            this.Controls.Add(this.tbRank);
            this.Controls.Add(this.chkMemoDay);
            this.Controls.Add(this.dtMemoDay);
            this.Controls.Add(this.picPhoto);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.scrCustomFields);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomerInfoForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "新增客户";
            this.Load += new System.EventHandler(this.CustomerInfoForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.SmallImages)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
	}
}
