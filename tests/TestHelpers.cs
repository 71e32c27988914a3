using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BraraTia.zkCRM;
using DevExpress.XtraEditors;
using NPOI.HSSF.UserModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// A fresh copy of the built Data.mdb per test class, opened and loaded as StartPoint does.
	public class DbFixture : IDisposable
	{
		public string Folder = Path.Combine(Path.GetTempPath(), "zkcrm-" + Guid.NewGuid().ToString("N"));
		public string MdbFile;

		public DbFixture()
		{
			Directory.CreateDirectory(Folder);
			MdbFile = Path.Combine(Folder, "Data.mdb");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../BraraTia.zkCRM/bin/Debug/net48/Data/Data.mdb"), MdbFile);
			StartPoint.LoadAccessDB(MdbFile);
			StartPoint.LoadSchemaDataSet();
			StartPoint.LoadSystemTables();
			StartPoint.LoadAllTypeValues();
			AppSettings.LoadValues();
		}

		public void Dispose()
		{
			AppObjects.AccessDB.Close();
			Directory.Delete(Folder, true);
		}

		// Saves a new record from field/value pairs as the program's forms do; returns its Id.
		public static int Add(string table, params object[] fieldValues)
		{
			SqlRecord r = new SqlRecord(table, 0);
			for (int i = 0; i < fieldValues.Length; i += 2) r[(string)fieldValues[i]] = fieldValues[i + 1];
			Assert.True(r.Save());
			return (int)AppObjects.AccessDB.GetMaxValue(table, "Id");
		}

		// Writes an .xls workbook: an empty first sheet, then the rows on the second.
		public static void Xls(string file, params string[][] rows)
		{
			HSSFWorkbook book = new HSSFWorkbook();
			book.CreateSheet("其他");
			NPOI.SS.UserModel.ISheet sheet = book.CreateSheet("客户");
			for (int r = 0; r < rows.Length; r++)
				for (int c = 0; c < rows[r].Length; c++) (sheet.GetRow(r) ?? sheet.CreateRow(r)).CreateCell(c).SetCellValue(rows[r][c]);
			using (FileStream s = File.Create(file)) book.Write(s);
		}
	}

	public static class Ui
	{
		// A private member of a form (a designer control, a handler) by name.
		public static T Get<T>(object o, string name)
		{
			FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			return (T)f.GetValue(o);
		}

		public static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
		}

		// Runs run and answers each modal window it brings up (a dialog or a message box), in order, with the next
		// answer (run after the tick, so that a box it opens is answered in turn); a window left without one is
		// cancelled. Returns the text of the message boxes seen.
		public static string Modal(Action run, params Action<Form>[] answers)
		{
			string seen = "";
			int next = 0;
			var done = new System.Collections.Generic.List<Form>();
			Timer t = new Timer { Interval = 50 };
			t.Tick += (s, e) =>
			{
				Form f = null;
				foreach (Form o in new System.Collections.ArrayList(Application.OpenForms))
					if (o.Modal && o.Visible && !done.Contains(o)) f = o;
				if (f == null) return;
				done.Add(f);
				if (f.GetType().Name == "MessageBoxForm") seen += Get<string>(f, "msgbox_text") + "\n";
				Action<Form> a = next < answers.Length ? answers[next++] : Reply(DialogResult.Cancel);
				f.BeginInvoke((MethodInvoker)(() => a(f)));
			};
			t.Start();
			try { run(); } finally { t.Stop(); }
			return seen;
		}

		// Answers a message box with the given result.
		public static Action<Form> Reply(DialogResult result)
		{
			return f => f.DialogResult = result;
		}

		// Answers a dialog: each value typed into the text editor named before it, then OK pressed.
		public static Action<Form> Fill(params string[] nameValues)
		{
			return f =>
			{
				for (int i = 0; i < nameValues.Length; i += 2) Get<TextEdit>(f, nameValues[i]).Text = nameValues[i + 1];
				Get<SimpleButton>(f, "btnOk").PerformClick();
			};
		}

		// Answers Mono's open or save file dialog as a user does: the file name typed in, then Open or Save.
		public static Action<Form> Pick(string file)
		{
			return f =>
			{
				FileDialog d = Get<FileDialog>(f, "owner");
				BindingFlags b = BindingFlags.Instance | BindingFlags.NonPublic;
				((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", b).GetValue(d)).Text = file;
				typeof(FileDialog).GetMethod("OnClickOpenSaveButton", b).Invoke(d, new object[] { null, EventArgs.Empty });
			};
		}

		// Runs run and returns what see reads from the window it brings up (its type name if no see), then closes it.
		public static string Opened(Action run, Func<Form, string> see = null)
		{
			string seen = "";
			Modal(run, Closing(f => seen = see == null ? f.GetType().Name : see(f)));
			return seen;
		}

		// Closes the window after the answer whatever happens, so that a failure ends the test.
		public static Action<Form> Closing(Action<Form> answer)
		{
			return f => { try { answer(f); } finally { f.Close(); } };
		}
	}
}
