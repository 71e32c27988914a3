/*
 * Shows a modal dialog where the user picks a chart view type, a colour palette and four display
 * options. The Load handler copies the public fields into the two image lists and the check boxes.
 * OK copies the controls back into the fields and returns DialogResult.OK. Each list's selected
 * row index is used directly as a position in ChartTypes or ChartPalettes, so the resource images,
 * the name arrays and those arrays must stay in the same order. The percent option is enabled only
 * for the pie and doughnut rows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;

namespace BraraTia.zkCRM.Utils
{
	/// <summary>
	/// ChartTypeForm 的摘要说明。
	/// </summary>
	public class ChartTypeForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Owns the two image collections, which are created with it, and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// 32x32 icons from the form resources; their count decides how many chart type rows are
		/// added.
		/// </summary>
		private DevExpress.Utils.ImageCollection ChartTypeImages;
		/// <summary>
		/// 136x14 palette strips; each row index selected here is looked up in ChartPalettes, so
		/// there must be no more strips than names.
		/// </summary>
		private DevExpress.Utils.ImageCollection ChartPaletteImages;
		private DevExpress.XtraEditors.ImageListBoxControl lstPalettes;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.LabelControl labelControl9;
		private System.Windows.Forms.PictureBox pictureBox3;
		private DevExpress.XtraEditors.ImageListBoxControl lstChartTypes;
		private DevExpress.XtraEditors.CheckEdit chkAsPercent;
		private DevExpress.XtraEditors.CheckEdit chkShowLabel;
		private DevExpress.XtraEditors.CheckEdit chkShowTitle;
		private DevExpress.XtraEditors.CheckEdit chkShowLengend;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;

		/// <summary>
		/// Parallel to ChartTypes and to the images in ChartTypeImages: entry i of each describes
		/// the same chart type, so all three must keep the same order and length.
		/// </summary>
		private string[] ChartTypesName = {"二维柱状", "二维直线", "二维点状", "二维步长线", "二维饼状", "二维环状", "二维区域", "二维雷达点", "二维雷达区域", "三维柱状", "三维圆环", "三维饼状", "三维区域", "三维步长线"};
		/// <summary>
		/// Maps a chart type row index to its view type; positions 4, 5, 10 and 11 are hard-coded
		/// in lstChartTypes_SelectedIndexChanged.
		/// </summary>
		private DevExpress.XtraCharts.ViewType[] ChartTypes = {DevExpress.XtraCharts.ViewType.Bar,
																DevExpress.XtraCharts.ViewType.Line, 
																DevExpress.XtraCharts.ViewType.Point, 
																DevExpress.XtraCharts.ViewType.StepLine,
																DevExpress.XtraCharts.ViewType.Pie, 
																DevExpress.XtraCharts.ViewType.Doughnut, 
																DevExpress.XtraCharts.ViewType.Area, 
																DevExpress.XtraCharts.ViewType.RadarPoint, 
																DevExpress.XtraCharts.ViewType.RadarArea, 
																DevExpress.XtraCharts.ViewType.Bar3D,
																DevExpress.XtraCharts.ViewType.Doughnut3D, 
																DevExpress.XtraCharts.ViewType.Pie3D, 
																DevExpress.XtraCharts.ViewType.Area3D, 
																DevExpress.XtraCharts.ViewType.StepLine3D};
		/// <summary>
		/// Indexed like the images in ChartPaletteImages. The list shows only the image, so this
		/// name is the only link from a row to its palette.
		/// </summary>
		private string[] ChartPalettes = {"Apex", 
											"Aspect", 
											"Black and White", 
											"Chameleon", 
											"Civic", 
											"Concourse", 
											"Equity", 
											"Flow", 
											"Foundry", 
											"Grayscale", 
											"In A Fog", 
											"Median", 
											"Metro", 
											"Mixed", 
											"Module", 
											"Nature Colors", 
											"Northern Lights", 
											"Office", 
											"Opulent", 
											"Oriel", 
											"Origin", 
											"Paper", 
											"Pastel Kit", 
											"Solstice", 
											"Technic", 
											"Terracotta Pie", 
											"The Trees", 
											"Trek", 
											"Urban", 
											"Verve"};
		/// <summary>
		/// Set these before showing the dialog to preselect the choices; they are overwritten only
		/// when the user confirms with OK.
		/// </summary>
		public DevExpress.XtraCharts.ViewType ChartViewType = DevExpress.XtraCharts.ViewType.Bar;
		/// <summary>
		/// Must equal an entry of ChartPalettes exactly, or no palette row is preselected on load.
		/// </summary>
		public string  ChartPaletteName = "Apex";
		/// <summary>
		/// Honoured on load only if the preselected type enables chkAsPercent.
		/// </summary>
		public bool AsPercent = false;
		public bool ShowLabel = true;
		public bool ShowLegend = true;
		public bool ShowTitle = true;
		/// <summary>
		/// Builds both lists from the image collections; selections are not applied until Load, so
		/// fields set after construction still take effect.
		/// </summary>
		public ChartTypeForm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			// Emptying the lists first makes row index equal image index.
			this.lstChartTypes.Items.Clear();
			this.lstPalettes.Items.Clear();
			// One row per image, labelled from ChartTypesName by the same index, so more images
			// than names would throw.
			for (int i = 0; i < this.ChartTypeImages.Images.Count; ++i) 
			{
				this.lstChartTypes.Items.Add(ChartTypesName[i], i);
			}
			for (int i = 0; i < this.ChartPaletteImages.Images.Count; ++i)
			{
				// Palette rows carry no text; the picture alone identifies each one.
				this.lstPalettes.Items.Add("", i);
			}
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not on the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartTypeForm));
			this.ChartTypeImages = new DevExpress.Utils.ImageCollection(this.components);
			this.ChartPaletteImages = new DevExpress.Utils.ImageCollection(this.components);
			this.lstPalettes = new DevExpress.XtraEditors.ImageListBoxControl();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.lstChartTypes = new DevExpress.XtraEditors.ImageListBoxControl();
			this.chkAsPercent = new DevExpress.XtraEditors.CheckEdit();
			this.chkShowLabel = new DevExpress.XtraEditors.CheckEdit();
			this.chkShowTitle = new DevExpress.XtraEditors.CheckEdit();
			this.chkShowLengend = new DevExpress.XtraEditors.CheckEdit();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.ChartTypeImages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ChartPaletteImages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lstPalettes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lstChartTypes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAsPercent.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowLabel.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowTitle.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowLengend.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// ChartTypeImages
			// 
			this.ChartTypeImages.ImageSize = new System.Drawing.Size(32, 32);
			this.ChartTypeImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("ChartTypeImages.ImageStream")));
			// 
			// ChartPaletteImages
			// 
			this.ChartPaletteImages.ImageSize = new System.Drawing.Size(136, 14);
			this.ChartPaletteImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("ChartPaletteImages.ImageStream")));
			// 
			// lstPalettes
			// 
			this.lstPalettes.ImageList = this.ChartPaletteImages;
			this.lstPalettes.Location = new System.Drawing.Point(204, 76);
			this.lstPalettes.Name = "lstPalettes";
			this.lstPalettes.Size = new System.Drawing.Size(317, 240);
			this.lstPalettes.TabIndex = 3;
			// 
			// labelControl8
			// 
			this.labelControl8.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelControl8.Appearance.Options.UseFont = true;
			this.labelControl8.Location = new System.Drawing.Point(66, 41);
			this.labelControl8.Name = "labelControl8";
			this.labelControl8.Size = new System.Drawing.Size(192, 13);
			this.labelControl8.TabIndex = 1;
			this.labelControl8.Text = "请在此页选择图表的类型和色彩样式";
			// 
			// labelControl9
			// 
			this.labelControl9.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelControl9.Appearance.Options.UseFont = true;
			this.labelControl9.Location = new System.Drawing.Point(66, 22);
			this.labelControl9.Name = "labelControl9";
			this.labelControl9.Size = new System.Drawing.Size(52, 13);
			this.labelControl9.TabIndex = 0;
			this.labelControl9.Text = "图表类型";
			// 
			// pictureBox3
			// 
			this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(12, 12);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(48, 48);
			this.pictureBox3.TabIndex = 23;
			this.pictureBox3.TabStop = false;
			// 
			// lstChartTypes
			// 
			this.lstChartTypes.Appearance.Options.UseTextOptions = true;
			this.lstChartTypes.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.lstChartTypes.ImageList = this.ChartTypeImages;
			this.lstChartTypes.Location = new System.Drawing.Point(12, 76);
			this.lstChartTypes.Name = "lstChartTypes";
			this.lstChartTypes.Size = new System.Drawing.Size(186, 240);
			this.lstChartTypes.TabIndex = 2;
			this.lstChartTypes.SelectedIndexChanged += new System.EventHandler(this.lstChartTypes_SelectedIndexChanged);
			// 
			// chkAsPercent
			// 
			this.chkAsPercent.Location = new System.Drawing.Point(270, 322);
			this.chkAsPercent.Name = "chkAsPercent";
			this.chkAsPercent.Properties.Caption = "数值百分比";
			this.chkAsPercent.Size = new System.Drawing.Size(92, 19);
			this.chkAsPercent.TabIndex = 7;
			// 
			// chkShowLabel
			// 
			this.chkShowLabel.EditValue = true;
			this.chkShowLabel.Location = new System.Drawing.Point(10, 322);
			this.chkShowLabel.Name = "chkShowLabel";
			this.chkShowLabel.Properties.Caption = "显示数据值";
			this.chkShowLabel.Size = new System.Drawing.Size(92, 19);
			this.chkShowLabel.TabIndex = 4;
			// 
			// chkShowTitle
			// 
			this.chkShowTitle.EditValue = true;
			this.chkShowTitle.Location = new System.Drawing.Point(189, 322);
			this.chkShowTitle.Name = "chkShowTitle";
			this.chkShowTitle.Properties.Caption = "显示标题";
			this.chkShowTitle.Size = new System.Drawing.Size(75, 19);
			this.chkShowTitle.TabIndex = 6;
			// 
			// chkShowLengend
			// 
			this.chkShowLengend.Location = new System.Drawing.Point(108, 322);
			this.chkShowLengend.Name = "chkShowLengend";
			this.chkShowLengend.Properties.Caption = "显示图例";
			this.chkShowLengend.Size = new System.Drawing.Size(75, 19);
			this.chkShowLengend.TabIndex = 5;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(365, 360);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 8;
			this.btnOk.Text = "确定(&O)";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(446, 360);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "取消(&C)";
			// 
			// ChartTypeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(535, 395);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.chkAsPercent);
			this.Controls.Add(this.chkShowLabel);
			this.Controls.Add(this.chkShowTitle);
			this.Controls.Add(this.chkShowLengend);
			this.Controls.Add(this.lstPalettes);
			this.Controls.Add(this.labelControl8);
			this.Controls.Add(this.labelControl9);
			this.Controls.Add(this.pictureBox3);
			this.Controls.Add(this.lstChartTypes);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChartTypeForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "图表类型定制";
			this.Load += new System.EventHandler(this.ChartTypeForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.ChartTypeImages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ChartPaletteImages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lstPalettes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lstChartTypes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAsPercent.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowLabel.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowTitle.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowLengend.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Runs when the form is first shown, after the caller has set the public fields.
		/// </summary>
		private void ChartTypeForm_Load(object sender, System.EventArgs e)
		{
			// Selecting the type raises SelectedIndexChanged, which enables or disables
			// chkAsPercent.
			SetSelectedChartViewType(ChartViewType);
			SetSelectedChartPalette(ChartPaletteName);
			this.chkShowLabel.Checked = ShowLabel;
			this.chkShowLengend.Checked = ShowLegend;
			this.chkShowTitle.Checked = ShowTitle;
			// Reads Enabled after SetSelectedChartViewType, so a tick is restored only for a pie
			// or doughnut type.
			this.chkAsPercent.Checked = AsPercent && this.chkAsPercent.Enabled;
		}

		/// <summary>
		/// A type not found in ChartTypes leaves the current selection as it is.
		/// </summary>
		void SetSelectedChartViewType(DevExpress.XtraCharts.ViewType viewType)
		{
			// Linear search; the first matching position becomes the selected row.
			for (int i = 0; i < this.ChartTypes.Length; ++i)
				if (this.ChartTypes[i] == viewType)
				{
					this.lstChartTypes.SelectedIndex = i;
					break;
				}
		}
		void SetSelectedChartPalette(string paletteName)
		{
			// Exact, case-sensitive match on the name.
			for (int i = 0; i < this.ChartPalettes.Length; ++i)
				if (this.ChartPalettes[i] == paletteName)
				{
					this.lstPalettes.SelectedIndex = i;
					break;
				}
		}
		/// <summary>
		/// Expects a row to be selected, since SelectedIndex is used unchecked as an index into
		/// ChartTypes.
		/// </summary>
		DevExpress.XtraCharts.ViewType GetSelectedChartViewType()
		{
			return this.ChartTypes[this.lstChartTypes.SelectedIndex];
		}
		/// <summary>
		/// Same precondition as GetSelectedChartViewType, against ChartPalettes.
		/// </summary>
		string GetSelectedPaletteName()
		{
			return this.ChartPalettes[this.lstPalettes.SelectedIndex];
		}

		/// <summary>
		/// Copies each control back into its public field, so the caller reads the new choices once
		/// ShowDialog returns OK.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			ChartViewType = GetSelectedChartViewType();
			ChartPaletteName = GetSelectedPaletteName();
			ShowLabel = chkShowLabel.Checked;
			ShowLegend = chkShowLengend.Checked;
			ShowTitle = chkShowTitle.Checked;
			AsPercent = chkAsPercent.Checked;			
			// Setting OK before Close makes ShowDialog return OK rather than Cancel.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Runs on every type selection, including the one made from Load, and keeps chkAsPercent
		/// in step with the selected type.
		/// </summary>
		private void lstChartTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Indices 4, 5, 10 and 11 are Pie, Doughnut, Doughnut3D and Pie3D in ChartTypes, the
			// only types that allow percentages.
			if (this.lstChartTypes.SelectedIndex == 4 || this.lstChartTypes.SelectedIndex == 5
				|| this.lstChartTypes.SelectedIndex == 10 || this.lstChartTypes.SelectedIndex == 11)
				this.chkAsPercent.Enabled = true;
			else
			{
				// Clear the tick before disabling, so a tick the user can no longer change is not
				// returned as AsPercent.
				this.chkAsPercent.Checked = false;
				this.chkAsPercent.Enabled = false;
			}
		}
	}
}
