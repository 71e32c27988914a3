/*
 * Imports rows from a .csv, .xls or .mdb file into the table named by ImportTable. Picking a file
 * lists its sheets or tables, picking one reads its column names, and the mapping dialog fills
 * mapFields from source column to destination column. Import hands the file, sheet and mapping to
 * an ImportTableClass that runs on a background thread. Its row and finish events are marshalled
 * back to the UI thread to update progress, counts and button states. importer is non-null only
 * while an import runs, and Stop and FormClosing rely on that.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace BraraTia.zkCRM.Utils
{
	/// <summary>
	/// 导入向导：选择文件和工作表，映射字段后导入到 ImportTable
	/// </summary>
	public class ImportWizardForm : DevExpress.XtraEditors.XtraForm
	{
		#region Component objects

		private LabelControl lblFile;
		private ButtonEdit txtFile;
		private LabelControl lblTable;
		private ImageComboBoxEdit ddlTable;
		private LabelControl lblColumns;
		private ImageListBoxControl lstColumns;
		private SimpleButton btnMap;
		private ProgressBarControl pbImport;
		private LabelControl lblStatus;
		private SimpleButton btnImport;
		private SimpleButton btnStop;
		private SimpleButton btnClose;

		#endregion

		public string ImportTable;		//导入到表
		private string dataFile = "";
		private string[] srcColumns;
		private Hashtable mapFields;
		private ImportTableClass importer;
		/// <summary>
		/// These are tallied from row events on the UI thread and reset at the start of each
		/// import.
		/// </summary>
		private int succeeded, failed;

		public ImportWizardForm()
		{
			InitializeComponent();
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.lblFile = new DevExpress.XtraEditors.LabelControl();
			this.txtFile = new DevExpress.XtraEditors.ButtonEdit();
			this.lblTable = new DevExpress.XtraEditors.LabelControl();
			this.ddlTable = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.lblColumns = new DevExpress.XtraEditors.LabelControl();
			this.lstColumns = new DevExpress.XtraEditors.ImageListBoxControl();
			this.btnMap = new DevExpress.XtraEditors.SimpleButton();
			this.pbImport = new DevExpress.XtraEditors.ProgressBarControl();
			this.lblStatus = new DevExpress.XtraEditors.LabelControl();
			this.btnImport = new DevExpress.XtraEditors.SimpleButton();
			this.btnStop = new DevExpress.XtraEditors.SimpleButton();
			this.btnClose = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// lblFile
			// 
			this.lblFile.Location = new System.Drawing.Point(12, 15);
			this.lblFile.Name = "lblFile";
			this.lblFile.Text = "数据文件:";
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point(96, 12);
			this.txtFile.Name = "txtFile";
			this.txtFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.txtFile.Properties.ReadOnly = true;
			this.txtFile.Size = new System.Drawing.Size(312, 20);
			this.txtFile.TabIndex = 0;
			this.txtFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtFile_ButtonClick);
			// 
			// lblTable
			// 
			this.lblTable.Location = new System.Drawing.Point(12, 41);
			this.lblTable.Name = "lblTable";
			this.lblTable.Text = "工作表/数据表:";
			// 
			// ddlTable
			// 
			this.ddlTable.Location = new System.Drawing.Point(96, 38);
			this.ddlTable.Name = "ddlTable";
			this.ddlTable.Size = new System.Drawing.Size(312, 20);
			this.ddlTable.TabIndex = 1;
			this.ddlTable.SelectedIndexChanged += new System.EventHandler(this.ddlTable_SelectedIndexChanged);
			// 
			// lblColumns
			// 
			this.lblColumns.Location = new System.Drawing.Point(12, 67);
			this.lblColumns.Name = "lblColumns";
			this.lblColumns.Text = "源字段:";
			// 
			// lstColumns
			// 
			this.lstColumns.ItemHeight = 18;
			this.lstColumns.Location = new System.Drawing.Point(96, 64);
			this.lstColumns.Name = "lstColumns";
			this.lstColumns.Size = new System.Drawing.Size(312, 160);
			this.lstColumns.TabIndex = 2;
			// 
			// btnMap
			// 
			this.btnMap.Location = new System.Drawing.Point(96, 230);
			this.btnMap.Name = "btnMap";
			this.btnMap.Size = new System.Drawing.Size(100, 23);
			this.btnMap.TabIndex = 3;
			this.btnMap.Text = "字段映射(&M)...";
			this.btnMap.Click += new System.EventHandler(this.btnMap_Click);
			// 
			// pbImport
			// 
			this.pbImport.Location = new System.Drawing.Point(12, 263);
			this.pbImport.Name = "pbImport";
			this.pbImport.Size = new System.Drawing.Size(396, 18);
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(12, 287);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Text = "选择数据文件(.csv, .xls, .mdb)和工作表，设置字段映射后导入。";
			// 
			// btnImport
			// 
			this.btnImport.Location = new System.Drawing.Point(171, 313);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(75, 23);
			this.btnImport.TabIndex = 4;
			this.btnImport.Text = "导入(&I)";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnStop
			// 
			this.btnStop.Enabled = false;
			this.btnStop.Location = new System.Drawing.Point(252, 313);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(75, 23);
			this.btnStop.TabIndex = 5;
			this.btnStop.Text = "停止(&S)";
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(333, 313);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "关闭(&C)";
			// 
			// ImportWizardForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(420, 348);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnStop);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.pbImport);
			this.Controls.Add(this.btnMap);
			this.Controls.Add(this.lstColumns);
			this.Controls.Add(this.lblColumns);
			this.Controls.Add(this.ddlTable);
			this.Controls.Add(this.lblTable);
			this.Controls.Add(this.txtFile);
			this.Controls.Add(this.lblFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportWizardForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "导入向导";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImportWizardForm_FormClosing);
			this.ResumeLayout(false);
		}
		#endregion

		#region Private Method

		// 列出源字段及其映射
		private void ShowColumns()
		{
			lstColumns.Items.Clear();
			if (srcColumns == null) return;
			foreach (string column in srcColumns)
			{
				// A column with no mapping or an empty destination shows alone. A mapped one shows
				// as, for example, "Phone → Mobile".
				string dest = mapFields != null && mapFields[column] != null ? mapFields[column].ToString() : "";
				lstColumns.Items.Add(dest == "" ? column : column + " → " + dest, -1);
			}
		}

		private void SetRunning(bool running)
		{
			// Close is disabled as well, so only Stop can end a running import.
			txtFile.Enabled = ddlTable.Enabled = btnMap.Enabled = btnImport.Enabled = btnClose.Enabled = !running;
			btnStop.Enabled = running;
		}

		#endregion

		#region Event handlers

		private void txtFile_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "数据文件(*.csv;*.xls;*.mdb)|*.csv;*.xls;*.mdb";
			if (dlg.ShowDialog(this) != DialogResult.OK) return;
			string file = dlg.FileName;
			dlg.Dispose();
			try
			{
				string[] tables;
				string ext = Path.GetExtension(file).ToLower();
				if (ext == ".xls")
				{
					Aspose.Cells.Workbook book = new Aspose.Cells.Workbook();
					book.Open(file, Aspose.Cells.FileFormatType.Excel2003);
					tables = new string[book.Worksheets.Count];
					for (int i = 0; i < tables.Length; i++) tables[i] = book.Worksheets[i].Name;
				}
				else if (ext == ".mdb")
				{
					MSAccessEntry db = new MSAccessEntry("Provider=Microsoft.Jet.Oledb.4.0;Data Source=" + file);
					try
					{
						db.Open();
						tables = db.GetTables();
					}
					finally
					{
						db.Dispose();
					}
				}
				else
				{
					// csv 只有一个表，表名不使用
					tables = new string[] { Path.GetFileNameWithoutExtension(file) };
				}
				// Form state changes only after the sheet or table list was read, so a file that
				// fails to open leaves the previous selection untouched.
				dataFile = file;
				txtFile.Text = file;
				srcColumns = null;
				mapFields = null;
				ddlTable.Properties.Items.Clear();
				ddlTable.EditValue = null;
				foreach (string table in tables)
					ddlTable.Properties.Items.Add(new ImageComboBoxItem(table, table, -1));
				// Moving from no selection to index 0 raises SelectedIndexChanged, which reads the
				// first sheet's columns.
				ddlTable.SelectedIndex = 0;
				ShowColumns();
			}
			catch (Exception ex)
			{
				Tools.ShowError(ex.Message);
			}
		}

		private void ddlTable_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A different sheet has different columns, so any earlier mapping is dropped.
			srcColumns = null;
			mapFields = null;
			try
			{
				if (ddlTable.SelectedIndex >= 0)
				{
					// If reading the schema throws, srcColumns stays null and the mapping button
					// refuses to open.
					DataTable schema = Tools.GetDataTableSchema(dataFile, ddlTable.EditValue.ToString());
					srcColumns = new string[schema.Columns.Count];
					for (int i = 0; i < srcColumns.Length; i++) srcColumns[i] = schema.Columns[i].ColumnName;
					schema.Dispose();
				}
			}
			catch (Exception ex)
			{
				Tools.ShowError(ex.Message);
			}
			ShowColumns();
		}

		private void btnMap_Click(object sender, EventArgs e)
		{
			if (srcColumns == null)
			{
				Tools.ShowInfo("请先选择数据文件和工作表。");
				return;
			}
			ImportFieldMappingForm dlg = new ImportFieldMappingForm();
			dlg.srcColumns = srcColumns;
			dlg.destColumns = AppObjects.CustomerColumnCaptions;
			dlg.MapFields = mapFields;
			dlg.ShowDialog(this);
			// Whatever the dialog leaves in MapFields replaces the mapping, however the dialog was
			// closed.
			mapFields = dlg.MapFields;
			dlg.Dispose();
			ShowColumns();
		}

		private void btnImport_Click(object sender, EventArgs e)
		{
			bool mapped = false;
			if (mapFields != null)
				foreach (object dest in mapFields.Values) mapped |= dest.ToString() != "";
			if (!mapped)
			{
				Tools.ShowInfo("请先设置字段映射。");
				return;
			}
			succeeded = failed = 0;
			pbImport.Position = 0;
			lblStatus.Text = "正在导入...";
			importer = new ImportTableClass(dataFile, ddlTable.EditValue.ToString(), "", mapFields, ImportTable);
			importer.ImportRowEvent += new ImportTableClass.ImportRowEventHandler(this.importer_ImportRowEvent);
			importer.ImportEvent += new ImportTableClass.ImportEventHandler(this.importer_ImportEvent);
			SetRunning(true);
			// Start 在本线程中逐行导入，放到后台线程才能停止
			Thread thread = new Thread(new ThreadStart(importer.Start));
			// As a background thread it does not keep the process alive once the application
			// exits.
			thread.IsBackground = true;
			thread.Start();
		}

		private void btnStop_Click(object sender, EventArgs e)
		{
			if (importer != null) importer.Stop();
		}

		private void importer_ImportRowEvent(int totalRow, int currentRow, bool succeed)
		{
			if (InvokeRequired)
			{
				// Invoke waits for the UI thread, so the counters and the progress bar are only
				// ever changed there, one row at a time.
				Invoke(new ImportTableClass.ImportRowEventHandler(this.importer_ImportRowEvent), totalRow, currentRow, succeed);
				return;
			}
			if (succeed) succeeded++; else failed++;
			// The total arrives only with each event, so the maximum is set again on every row.
			pbImport.Properties.Maximum = totalRow;
			pbImport.Position = currentRow;
			lblStatus.Text = string.Format("共 {0} 条，已处理 {1} 条：成功 {2} 条，失败 {3} 条", totalRow, currentRow, succeeded, failed);
		}

		private void importer_ImportEvent(string message)
		{
			if (InvokeRequired)
			{
				Invoke(new ImportTableClass.ImportEventHandler(this.importer_ImportEvent), message);
				return;
			}
			// Stopped must be read before importer is cleared, because it decides between the
			// "stopped" and "finished" messages.
			bool stopped = importer.Stopped;
			// Clearing importer lets the form close again and turns Stop into a no-op.
			importer = null;
			SetRunning(false);
			string counts = string.Format("成功 {0} 条，失败 {1} 条。", succeeded, failed);
			if (message == "OK")
				Tools.ShowInfo((stopped ? "导入已停止：" : "导入完成：") + counts);
			else
				Tools.ShowError("导入出错：" + message.Substring(6) + "\n" + counts);
		}

		// 导入中关闭窗口时先停止导入
		private void ImportWizardForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (importer != null)
			{
				importer.Stop();
				// The close is cancelled, so the window stays open until the finish event clears
				// importer and the user closes it again.
				e.Cancel = true;
			}
		}

		#endregion
	}
}
