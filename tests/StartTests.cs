/*
 * Tests start-up behaviour against the shared database fixture: the lock dialog, the main window
 * with its toolbar windows, the type tables, the desktop shortcut, automatic backup and settings
 * storage. Dialogs and message boxes are driven through Ui.Modal, which returns the message box
 * texts shown, answered by Ui.Reply. Several tests change process-wide state, namely AppSettings
 * values, AppStrings.DataPath and an environment variable; the last two are restored in finally
 * blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BraraTia.zkCRM;
using BraraTia.zkCRM.Customer;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Xunit;

namespace Tests
{
	public class StartTests : IClassFixture<DbFixture>
	{
		DbFixture fx;

		public StartTests(DbFixture fx)
		{
			this.fx = fx;
		}

		[Fact]
		public void LockFormAcceptsOnlyThePassword()
		{
			// The password is stored before the form is created, and the form's entries are
			// compared against it.
			AppSettings.SetValue("Password", "abc");
			LockForm form = new LockForm();
			DialogResult result = DialogResult.None;
			string seen = Ui.Modal(() => result = form.ShowDialog(), f =>
			{
				Ui.Get<TextEdit>(f, "txtPassword").Text = "wrong";
				Ui.Get<SimpleButton>(f, "btnOk").PerformClick();
				Ui.Get<TextEdit>(f, "txtPassword").Text = "abc";
				Ui.Get<SimpleButton>(f, "btnOk").PerformClick();
			}, Ui.Reply(DialogResult.OK));
			// The wrong attempt must show exactly one message box, and the right one must close
			// the dialog with OK.
			Assert.Equal("密码错误\n", seen);
			Assert.Equal(DialogResult.OK, result);
		}

		[Fact]
		public void MainFormLoadsAndOpensItsToolBarWindows()
		{
			MainForm main = new MainForm();
			// formStatus is Waiting before Show and Succeed right after it, so loading happens
			// when the window is shown.
			Assert.Equal(FormStatus.Waiting, main.formStatus);
			string seen = Ui.Modal(() =>
			{
				main.Show();
				Assert.Equal(FormStatus.Succeed, main.formStatus);
				// btnCustomerCard is clicked twice, yet only one CustomerCardForm is expected
				// among four children, and it must be the active one, so the second click brings
				// the open window forward.
				foreach (string item in new[] { "btnCustomerCard", "btnCustomerVip", "btnSalesAdvCount", "btnCustomerList", "btnCustomerCard" })
				{
					Ui.Get<BarButtonItem>(main, item).PerformClick();
					Application.DoEvents();
				}
			});
			Assert.Equal("", seen);
			Assert.Equal(new[] { "CustomerCardForm", "CustomerListForm", "CustomerVipForm", "SalesAdvCountForm" },
				main.MdiChildren.Select(c => c.GetType().Name).OrderBy(n => n));
			Assert.IsType<CustomerCardForm>(main.ActiveMdiChild);
			main.Close();
			main.Dispose();
		}

		[Fact]
		public void TypeTablesAreLoaded()
		{
			var customerType = AppObjects.DataTypeSet.Tables["Customer_Type"];
			Assert.Equal("客户类型", customerType.Caption);
			Assert.Equal(new[] { "普通客户", "重要客户", "合作伙伴" }, Enumerable.Range(0, customerType.DataTypes.Count).Select(i => customerType.DataTypes[i].Name));
			// Exactly four type tables are expected, ordered by caption, with the Customer_Type
			// entries in their stored order.
			Assert.Equal(4, AppObjects.DataTypeSet.Tables.Count);
			Assert.Equal("产品类型", AppObjects.DataTypeSet.Tables[0].Caption); // Order By Caption
		}

		[Fact]
		public void ShortcutGoesOnTheDesktopOnly()
		{
			string desktop = Path.Combine(fx.Folder, "Desktop");
			string rootCopy = "/知客CRM创业版.lnk";
			// The root copy is removed first, so the last assertion sees only what this run
			// writes.
			if (File.Exists(rootCopy)) File.Delete(rootCopy);
			// Sets XDG_DESKTOP_DIR so the desktop folder points into the fixture's folder; the
			// finally clears it again.
			Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
			try { Tools.CreateShortCut(); }
			finally { Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null); }
			// The .lnk file is read as text and must have a Target= line naming zkCRM.exe in the
			// test's base directory.
			Assert.Contains("Target=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "zkCRM.exe") + "\n", File.ReadAllText(Path.Combine(desktop, "知客CRM创业版.lnk")));
			Assert.False(File.Exists(rootCopy)); // Mono has no start menu folder
		}

		// A backup on the first start, then each time BackupDays have passed; none when disabled; a missing folder is told.
		[Fact]
		public void BackupCopiesTheDatabaseEveryBackupDays()
		{
			string folder = Path.Combine(fx.Folder, "Backup");
			Directory.CreateDirectory(folder);
			string dataPath = AppStrings.DataPath;
			// DataPath points at the fixture folder, so the file copied is the fixture's database,
			// whose size is compared below.
			AppStrings.DataPath = fx.Folder + "/";
			try
			{
				AppSettings.BackupEnabled = true;
				AppSettings.SetValue("BackupDays", "7");
				AppSettings.SetValue("BackupPath", folder);
				// An empty BackupLastDate counts as never backed up, so the first call copies.
				AppSettings.SetValue("BackupLastDate", "");
				StartPoint.BackupDatabase();
				string[] files = Directory.GetFiles(folder);
				Assert.Single(files);
				// The backup file name is today's date followed by six more digits and .mdb.
				Assert.Matches(@"/" + DateTime.Now.ToString("yyyyMMdd") + @"\d{6}\.mdb$", files[0]);
				Assert.Equal(new FileInfo(fx.MdbFile).Length, new FileInfo(files[0]).Length);
				AppSettings.LoadValues();
				Assert.Equal(DateTime.Today, AppSettings.BackupLastDate);
				File.Delete(files[0]);

				// With a last date six days back and BackupDays 7, nothing is copied; at seven
				// days back, one copy is made, so the interval is due at exactly BackupDays days.
				AppSettings.SetValue("BackupLastDate", DateTime.Today.AddDays(-6).ToString("yyyy-MM-dd"));
				StartPoint.BackupDatabase();
				Assert.Empty(Directory.GetFiles(folder));
				AppSettings.SetValue("BackupLastDate", DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd"));
				StartPoint.BackupDatabase();
				Assert.Single(Directory.GetFiles(folder));

				AppSettings.BackupEnabled = false;
				// A disabled backup must not copy, even with a last date long past.
				AppSettings.SetValue("BackupLastDate", "2000-01-01");
				StartPoint.BackupDatabase();
				Assert.Single(Directory.GetFiles(folder));

				AppSettings.BackupEnabled = true;
				AppSettings.SetValue("BackupPath", folder + "-missing");
				// A missing backup folder shows one message naming the path and leaves
				// BackupLastDate at the value set before.
				string seen = Ui.Modal(() => StartPoint.BackupDatabase(), Ui.Reply(DialogResult.OK));
				Assert.Equal("自动备份时没有找到路径" + folder + "-missing\n", seen);
				Assert.Equal(new DateTime(2000, 1, 1), AppSettings.BackupLastDate);
			}
			finally { AppStrings.DataPath = dataPath; }
		}

		[Fact]
		public void SettingsAreKeptInSystemSettings()
		{
			AppSettings.WindowWidth = 800;
			AppSettings.StartCoverScreen = false;
			// A value containing a single quote must be stored and read back intact.
			AppSettings.SetValue("Sn", "it's");
			AppSettings.SetValue("NewKey", "one");
			// Setting NewKey twice must leave a single row holding the last value, with an empty
			// DefaultValue.
			AppSettings.SetValue("NewKey", "two");
			AppSettings.LoadValues();
			Assert.Equal(800, AppSettings.WindowWidth);
			Assert.False(AppSettings.StartCoverScreen);
			Assert.Equal("it's", AppSettings.Sn);
			Assert.Equal("two", AppSettings.GetValue("NewKey"));
			Assert.Equal(1, AppObjects.AccessDB.Count("System_Settings", "Name='NewKey'"));
			Assert.Equal("", AppObjects.AccessDB.GetValue("Select DefaultValue From System_Settings Where Name='NewKey'"));
			// An unknown key reads as the empty string.
			Assert.Equal("", AppSettings.GetValue("NoSuchKey"));
		}
	}
}
