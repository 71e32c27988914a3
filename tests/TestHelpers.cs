using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BraraTia.zkCRM;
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
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../002_BraraTiazkCRM/bin/Debug/net48/Data/Data.mdb"), MdbFile);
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
	}
}
