/*
 * Tests the SMS send dialog end to end against a separate gateway process started with mono from a
 * private temp folder. The constructor finds a free port, copies the gateway executable and
 * rewrites its config to that port. It then starts the gateway, waits for its first output line,
 * points AppObjects.sms at it and stores the account settings. Each test drives the dialog through
 * Ui.Modal and presses buttons with Click, then checks tooltip hints, message box texts and the
 * gateway's sent.log. Dispose kills the gateway and deletes the folder after each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using BraraTia.zkCRM;
using BraraTia.zkCRM.Customer;
using BraraTia.zkCRM.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Xunit;

namespace Tests
{
	// The SMS gateway stand-in from its own build, in a folder of the test's (its balance and log) on a free port.
	public class SmsTests : IClassFixture<DbFixture>, IDisposable
	{
		string folder = Path.Combine(Path.GetTempPath(), "sms-" + Guid.NewGuid().ToString("N"));
		Process gateway;

		public SmsTests()
		{
			string bin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/SmsGateway/bin/Debug/net48/SmsGateway.exe");
			Directory.CreateDirectory(folder);
			// Port 0 makes the system pick a free port; the listener is stopped at once so the
			// gateway can bind that port.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			File.Copy(bin, Path.Combine(folder, "SmsGateway.exe"));
			// Only the quoted 8088 in the config is replaced, so the copy listens on the chosen
			// port.
			File.WriteAllText(Path.Combine(folder, "SmsGateway.exe.config"), File.ReadAllText(bin + ".config").Replace("\"8088\"", "\"" + port + "\""));
			gateway = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "SmsGateway.exe") + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
			// Blocks until the gateway prints its first line, so no request is sent before it is
			// listening.
			gateway.StandardOutput.ReadLine(); // listening
			AppObjects.sms.Url = "http://127.0.0.1:" + port + "/WebService.asmx";
			AppSettings.SetValue("SmAccount", "crm-demo");
			AppSettings.SetValue("SmPassword", "123456");
		}

		public void Dispose()
		{
			gateway.Kill();
			gateway.WaitForExit();
			Directory.Delete(folder, true);
		}

		[Fact]
		public void SendsToTheSelectedCustomersAndTheBalanceDrops()
		{
			// Adds two customers with different mobiles so that both rows appear in the list grid.
			foreach (string mobile in new[] { "13800000001", "13900000002" }) DbFixture.Add("Customer_List", "Name", "C" + mobile, "Mobile", mobile);
			CustomerListForm list = new CustomerListForm();
			list.Show();
			// Ctrl+A in the grid
			DataGridView grid = (DataGridView)Ui.Get<GridControl>(list, "gridControl1").Controls[0];
			grid.SelectAll();
			Ui.Call(grid, "OnKeyUp", new KeyEventArgs(Keys.Control | Keys.A));
			string hint = "";
			string seen = Ui.Modal(() => Ui.Get<ToolStripMenuItem>(list, "mnuSM").PerformClick(), f =>
			{
				Ui.Get<MemoEdit>(f, "txtContent").Text = "Hello";
				hint = Click(f, "btnOk");
				Click(f, "btnBalance");
				f.Close();
			}, Ui.Reply(DialogResult.OK));
			list.Close();
			Assert.Equal("提示:短信发送成功", hint);
			// The balance message box is captured in seen and must show 98 after the send.
			Assert.Equal("您的短信账号余额为: 98\n", seen);
			// sent.log is split on tabs: field 1 holds the comma-separated numbers, which are
			// sorted so the check does not depend on their order, and field 2 holds the content.
			string[] sent = File.ReadAllText(Path.Combine(folder, "sent.log")).Trim().Split('\t');
			string[] numbers = sent[1].Split(',');
			Array.Sort(numbers);
			Assert.Equal(new[] { "13800000001", "13900000002" }, numbers);
			Assert.Equal("Hello", sent[2]);
		}

		[Fact]
		public void EmptyFieldsAndFailuresAreHinted()
		{
			SmSendForm dlg = new SmSendForm();
			string[] hints = new string[4];
			bool mobileFocused = false;
			string seen = Ui.Modal(() => dlg.ShowDialog(), f =>
			{
				// Each press adds one more failure in turn: empty mobile, empty content, an empty
				// account setting, then a gateway address on port 1; the hints are checked below
				// in that order.
				hints[0] = Click(f, "btnOk");
				mobileFocused = Ui.Get<TextEdit>(f, "txtMobile").ContainsFocus;
				Ui.Get<TextEdit>(f, "txtMobile").Text = "13800000001";
				hints[1] = Click(f, "btnOk");
				Ui.Get<MemoEdit>(f, "txtContent").Text = "Hello";
				AppSettings.SetValue("SmAccount", "");
				hints[2] = Click(f, "btnOk");
				AppObjects.sms.Url = "http://127.0.0.1:1/WebService.asmx";
				hints[3] = Click(f, "btnOk");
				Click(f, "btnBalance");
				f.Close();
			}, Ui.Reply(DialogResult.OK));
			dlg.Dispose();
			Assert.Equal("提示:请输入目标手机号，多个手机号请用半角逗号(,)分隔。", hints[0]);
			Assert.True(mobileFocused);
			Assert.Equal("提示:请输入短信内容，支持长文本短信。", hints[1]);
			Assert.Equal("发送失败:-2", hints[2]);
			Assert.Equal("发送失败:网络连接失败", hints[3]);
			Assert.Equal("网络连接失败\n", seen);
			// No failed attempt may reach the gateway's log.
			Assert.False(File.Exists(Path.Combine(folder, "sent.log")));
		}

		// Clicks a button of the form, waits until its worker is done, returns the hint shown.
		static string Click(Form f, string button)
		{
			// After the click, waits up to 2000 rounds of 10 ms, about 20 seconds, for the button
			// to be enabled again, pumping messages so the worker's completion can run on the UI
			// thread.
			SimpleButton b = Ui.Get<SimpleButton>(f, button);
			b.PerformClick();
			for (int i = 0; i < 2000 && !b.Enabled; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			// Reaches the tooltip through Ui.Get by the names ttc, tip and tooltip_window, and
			// joins its title and text with a colon.
			ToolTip tip = Ui.Get<ToolTip>(Ui.Get<object>(f, "ttc"), "tip");
			return tip.ToolTipTitle + ":" + Ui.Get<Control>(tip, "tooltip_window").Text;
		}
	}
}
