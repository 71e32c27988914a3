/*
 * Starts the desktop CRM as a single instance and prepares its shared state. It claims a named
 * mutex, checks that the Access database exists under the Data folder, opens it, runs an
 * interval-based backup copy, and switches the DevExpress localizers and skin. It can then require
 * the lock dialog before going further. Next it loads the schema, the System_TypeTables rows and
 * every type table's Id/Name values into AppObjects fields, so the database must be opened before
 * these loaders run. With the cover screen on, the main form is created hidden and polled until
 * its formStatus leaves Waiting, and only Succeed starts the message loop.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Data.OleDb;
using BraraTia.zkCRM.Utils;
using BraraTia.zkCRM.XmlObject;

using BraraTia.Utils;
using BraraTia.Controls;


using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraBars;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraScheduler;
using DevExpress.XtraPivotGrid;


namespace BraraTia.zkCRM {
	public static class StartPoint {
		/// <summary>
		/// Kept in a static field so the mutex object stays referenced while Main runs the message
		/// loop.
		/// </summary>
		private static Mutex myMutex;
		private static bool mutexWasCreated;
		private static bool requestInitialOwnership = true;

		#region 主函数
		[STAThread]
		private static void Main() {
			try {
				// The mutex is requested already owned, and mutexWasCreated comes back false when
				// another process holds the name, which is how a second launch is detected and
				// stopped.
				myMutex = new Mutex(requestInitialOwnership, "zkCRM", out mutexWasCreated);
				if (!(requestInitialOwnership && mutexWasCreated)) {
					MessageBox.Show("知客CRM创业版已经在运行", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
			} catch (Exception e) {
				MessageBox.Show(e.Message, "异常", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			//判断数据库文件知否存在
			string mdbFile = FileHelper.CurrentProcessDirectory;
			// CurrentProcessDirectory is concatenated directly, so it must already end with a path
			// separator to form a path ending in Data\Data.mdb.
			mdbFile += "Data\\Data.mdb";
			if (!File.Exists(mdbFile)) {
				MessageBox.Show("数据库文件丢失", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			//加载数据库文件
			LoadAccessDB(mdbFile);
			//执行统一的数据库备份
			BackupDatabase();
			//加载汉化文件
			DevExpress.XtraBars.Localization.BarLocalizer.Active = new DevExpress.LocalizationCHS.DevExpressXtraBarsLocalizationCHS();
			DevExpress.XtraCharts.Localization.ChartLocalizer.Active = new DevExpress.LocalizationCHS.DevExpressXtraChartsLocalizationCHS();
			DevExpress.XtraEditors.Controls.Localizer.Active = new DevExpress.LocalizationCHS.DevExpressXtraEditorsLocalizationCHS();
			DevExpress.XtraGrid.Localization.GridLocalizer.Active = new DevExpress.LocalizationCHS.DevExpressXtraGridLocalizationCHS();
			DevExpress.XtraLayout.Localization.LayoutLocalizer.Active = new DevExpress.LocalizationCHS.DevExpressXtraLayoutLocalizationCHS();
			DevExpress.XtraNavBar.NavBarLocalizer.Active = new DevExpress.LocalizationCHS.DevExpressXtraNavBarLocalizationCHS();
			DevExpress.XtraPivotGrid.Localization.PivotGridLocalizer.Active = new DevExpress.LocalizationCHS.DevExpressXtraPivotGridLocalizationCHS();
			DevExpress.XtraPrinting.Localization.PreviewLocalizer.Active = new DevExpress.LocalizationCHS.DevExpressXtraPrintingLocalizationCHS();
			DevExpress.XtraScheduler.Localization.SchedulerLocalizer.Active = new DevExpress.LocalizationCHS.DevExpressXtraSchedulerLocalizationCHS();
			//设置皮肤
			SkinManager.EnableFormSkins();
			// Applied before LockForm, CoverForm and MainForm are constructed, so all of them pick
			// up the configured skin.
			UserLookAndFeel.Default.SetSkinStyle(AppSettings.AppSkin);
			

			//加载窗体
			LockForm lockForm;
			//加载密码窗体
			if (AppSettings.Password != "") {
				lockForm = new LockForm();
				lockForm.StartPosition = FormStartPosition.CenterScreen;
				lockForm.TopMost = true;
				if (lockForm.ShowDialog() == DialogResult.OK) {
					lockForm.Dispose();
				} else {
					lockForm.Dispose();
					// Any dialog result other than OK closes the already opened database and
					// returns before the tables are loaded.
					AppObjects.AccessDB.Close();
					Application.Exit();
					return;
				}
			}
			//加载启动窗体
			CoverForm coverForm = null;
			if (AppSettings.StartCoverScreen) {
				coverForm = new CoverForm();
				coverForm.Width = 800;
				coverForm.Height = 494 + 61;
				coverForm.TopMost = true;
				coverForm.StartPosition = FormStartPosition.CenterScreen;
				coverForm.Show();
				// Each loading step below bumps the progress bar by one and calls DoEvents so the
				// cover form repaints while Main still runs before Application.Run.
				coverForm.prgProgress.Position += 1;
				Application.DoEvents();
			}
			if (coverForm != null) {
				coverForm.Visible = true;
				coverForm.prgProgress.Position += 1;
			}
			if (AppSettings.FirstRun) {
				// The top-most cover form is hidden during the first-run prompt so it does not sit
				// over the message box, and it is shown again afterwards.
				if (coverForm != null) coverForm.Visible = false;
				Application.DoEvents();
				if (MessageBox.Show("看上去您是第一次运行知客CRM，请问您是否需要帮助？", "打开帮助网站", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
					Api.ShellExecute(IntPtr.Zero, "Open", AppSettings.GetValue("HomeHelpSite"), null, null, 1);
				}
				//创建快捷方式
				Tools.CreateShortCut();
				// Cleared after the shortcut is created, so the help prompt and shortcut step run
				// only on the first start.
				AppSettings.FirstRun = false;
			}
			if (coverForm != null) {
				coverForm.Visible = true;
			}
			Application.DoEvents();

			LoadSchemaDataSet();
			if (coverForm != null) {
				coverForm.prgProgress.Position += 1;
				Application.DoEvents();
			}
			LoadSystemTables();
			if (coverForm != null) {
				coverForm.prgProgress.Position += 1;
				Application.DoEvents();
			}
			LoadAllTypeValues();
			if (coverForm != null) {
				coverForm.prgProgress.Position += 1;
				Application.DoEvents();
			}
			if (coverForm != null) {
				coverForm.prgProgress.Position += 1;
				Application.DoEvents();
			}
			if (AppSettings.StartCoverScreen) {
				MainForm mainForm = null;
				mainForm = new MainForm();
				mainForm.Show();
				// Show raises the form's Load handling and hiding it right away keeps it out of
				// sight; the loop below pumps messages until the form sets formStatus to something
				// other than Waiting.
				mainForm.Visible = false;
				coverForm.prgProgress.Position += 1;
				Application.DoEvents();
				while (mainForm.formStatus == FormStatus.Waiting) {
					Application.DoEvents();
				}
				if (mainForm.formStatus == FormStatus.Succeed) {
					coverForm.Close();
					coverForm.Dispose();
					Application.DoEvents();
					mainForm.Visible = true;
					Application.Run(mainForm);
				} else {
					// Any status other than Succeed disposes the hidden main form and Main returns
					// without ever starting a message loop.
					mainForm.Close();
					mainForm.Dispose();
				}
			} else {
				// Without the cover screen the main form is run directly and formStatus is never
				// checked.
				Application.Run(new MainForm());
			}
		}
		#endregion

		#region 加载数据库文件
		public static void LoadAccessDB(string mdbFile) {
			string conStr = "";
			// When Tools.Platform reports 32 the Jet 4.0 provider is used; any other value selects
			// the ACE 12.0 provider.
			if (Tools.Platform == 32) {
				conStr = "Provider=Microsoft.Jet.OLEDB.4.0;Jet OLEDB:Database Password={0};Persist Security Info=False; Data Source={1}";
			} else {
				conStr = "Provider=Microsoft.ACE.OLEDB.12.0;Jet OLEDB:Database Password={0};Data Source={1}";
			}
			// Placeholder {0} receives the database password from Tools.GetPublicKey and {1} the
			// file path.
			conStr = string.Format(conStr, Tools.GetPublicKey(), mdbFile);
			AppObjects.AccessDB = new MSAccessEntry(conStr);
			AppObjects.AccessDB.Open();
		}
		#endregion

		#region 备份数据库
		public static void BackupDatabase() {
			//判断备份
			if (AppSettings.BackupEnabled) {
				//获取备份间隔天数
				int backupDays = Int32.Parse(AppSettings.GetValue("BackupDays"));
				//计算上次备份时间和今天的间隔
				DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
				// today has no time part, so with BackupDays of 7 and a last backup seven days
				// back, Days is 7 and a backup runs; six days gives 6 and it is skipped.
				int daysSinceBackup = today.Subtract(AppSettings.BackupLastDate).Days;
				//判断是否需要备份
				if (daysSinceBackup >= backupDays) {
					//获取备份路径
					string backupPath = AppSettings.GetValue("BackupPath");
					//判断路径是否存在
					if (!Directory.Exists(backupPath)) {
						// A missing directory only shows a message and leaves BackupLastDate
						// unchanged, so the same check repeats on the next start.
						MessageBox.Show("自动备份时没有找到路径" + backupPath, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					//添加结尾的斜杠
					if (!backupPath.EndsWith("\\")) backupPath += "\\";
					//获取正式的备份路径和文件名
					backupPath = backupPath + DateTime.Now.ToString("yyyyMMddHHmmss") + ".mdb";
					// The timestamp to the second gives each backup its own file name; File.Copy
					// throws if the target already exists.
					File.Copy(AppStrings.DataPath + "Data.mdb", backupPath);
					// Only the date is stored, matching the midnight-based today used in the
					// interval check.
					AppSettings.SetValue("BackupLastDate", DateTime.Now.ToString("yyyy-MM-dd"));
				}
			}
		}
		#endregion

		#region 加载数据集
		//加载表结构
		public static void LoadSchemaDataSet() {
			AppObjects.Schema = AppObjects.AccessDB.GetSchema();
		}
		#endregion

		#region 加载类型表数据
		//加载系统表记录
		public static void LoadSystemTables() {
			// Kept as a DataTable in AppObjects.SystemTable; LoadAllTypeValues reads the same
			// table again through a reader.
			AppObjects.SystemTable = AppObjects.AccessDB.GetDataTable("System_TypeTables");
		}

		//加载类型表记录
		public static void LoadAllTypeValues() {
			// The first pass collects table names in Caption order, and its reader is closed
			// before the second pass opens one reader per listed table.
			OleDbDataReader dr = AppObjects.AccessDB.GetDataReader("Select * From System_TypeTables Order By Caption");
			XmlDataTypeSet dataTypeSet = new XmlDataTypeSet();
			while (dr.Read()) {
				XmlDataTypeTable dataTypeTable = new XmlDataTypeTable();
				dataTypeTable.Name = dr["Name"].ToString();
				dataTypeTable.Caption = dr["Caption"].ToString();
				dataTypeSet.Tables.Add(dataTypeTable);
			}
			dr.Close();
			for (int i = 0; i < dataTypeSet.Tables.Count; i++) {
				dr = AppObjects.AccessDB.GetDataReader("Select * From " + dataTypeSet.Tables[i].Name);
				while (dr.Read()) {
					XmlDataType dataType = new XmlDataType();
					// Each listed table needs Id and Name columns, and this cast throws if Id is
					// not stored as an int.
					dataType.Id = (int)dr["Id"];
					dataType.Name = dr["Name"].ToString();
					dataTypeSet.Tables[i].DataTypes.Add(dataType);
				}
				dr.Close();
			}
			// Assigned only after every table has been read, so an exception part way through
			// leaves the previous DataTypeSet in place.
			AppObjects.DataTypeSet = dataTypeSet;
		}
		#endregion
	}
}
