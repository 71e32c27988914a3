/*
 * Exercises the customer list form from start to end against the shared DbFixture database. It
 * covers adding, cloning and editing through dialogs, order and memo-day filters, and deletion
 * that stops at customers with orders. It also covers SMS, mail and scheduler actions on a
 * multi-row selection, exports, saved grid layouts and custom columns. Rows are written straight
 * to the tables with Add before the form opens, so the form loads them. All tests share one
 * database and rows from other tests stay listed, so assertions check membership or derive
 * expectations from the view instead of fixing whole lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BraraTia.Utils;
using BraraTia.zkCRM;
using BraraTia.zkCRM.Customer;
using BraraTia.zkCRM.Office;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace Tests
{
	public class CustomerListTests : IClassFixture<DbFixture>
	{
		readonly DbFixture fx;
		CustomerListForm form;
		GridView view;

		public CustomerListTests(DbFixture fx)
		{
			this.fx = fx;
		}

		void Open(CustomerListForm f = null)
		{
			form = f ?? new CustomerListForm();
			form.Show();
			view = Ui.Get<GridView>(form, "gridView1");
		}

		// A customer entered as the import would, optionally with a memo day (DBNull for an empty one).
		static int Add(string name, string mobile = "", string email = "", object memo = null, int minutes = 0)
		{
			// Address is the name plus " Road", which the label test compares; minutes moves
			// CreateDate ahead so one customer can be made newer than another.
			int id = DbFixture.Add("Customer_List", "Name", name, "Mobile", mobile, "Email", email, "Address", name + " Road", "CreateDate", DateTime.Now.AddMinutes(minutes));
			if (memo != null) DbFixture.Add("Customer_MemoDay", "CustomerId", id, "MemoDate", memo);
			return id;
		}

		// Clicks the bar or menu item.
		Action Press(string item)
		{
			// The item is looked up when Press is called, not when the action runs, and it must be
			// a BarItem or a ToolStripItem for the cast to succeed.
			object o = Ui.Get<object>(form, item);
			return () => { if (o is BarItem) ((BarItem)o).PerformClick(); else ((ToolStripItem)o).PerformClick(); };
		}

		string Click(string item, params Action<Form>[] answers)
		{
			return Ui.Modal(Press(item), answers);
		}

		List<string> Names()
		{
			return Enumerable.Range(0, view.RowCount).Select(i => view.GetRowCellValue(i, "Name").ToString()).ToList();
		}

		// Selects the rows as Ctrl+clicks do, the first one focused.
		void Select(params string[] names)
		{
			// Each name is mapped to its row in the current order, giving -1 if it is not listed;
			// the view's Sel list is then cleared and refilled in the given order.
			List<int> rows = names.Select(n => Names().IndexOf(n)).ToList();
			view.FocusedRowHandle = rows[0];
			List<int> sel = Ui.Get<List<int>>(view, "Sel");
			sel.Clear();
			sel.AddRange(rows);
		}

		[Fact]
		public void ListAddsClonesEditsAndRefreshes()
		{
			Open();
			// Ui.Fill sets the named editors, and the new row is listed once Click returns, which
			// shows the dialog's entry was accepted.
			Click("btnAdd", Ui.Fill("txtName", "Ann", "txtEmail", "ann@x.cn"));
			Assert.Contains("Ann", Names());
			Select("Ann");
			Click("mnuClone", Ui.Fill("txtName", "Ann 2"));
			Assert.Equal("ann@x.cn", view.GetRowCellValue(Names().IndexOf("Ann 2"), "Email"));
			Select("Ann 2");
			Click("mnuEdit", Ui.Fill("txtTel", "010-1"));
			Assert.Equal("010-1", view.GetRowCellValue(Names().IndexOf("Ann 2"), "Tel"));
			Add("Bea");
			Click("btnRefresh");
			Assert.Contains("Bea", Names());
			form.Close();
		}

		[Fact]
		public void OrderFiltersAndDeleteRefusal()
		{
			// Idle's CreateDate is one minute later than Buyer's, and only Buyer gets an order
			// with a product line.
			int buyer = Add("Buyer"), idle = Add("Idle", minutes: 1);
			int pen = DbFixture.Add("Sales_Product_List", "Name", "Pen");
			DbFixture.Add("Sales_Order_Product", "OrderId", DbFixture.Add("Sales_Order_List", "CustomerId", buyer, "OrderDate", DateTime.Today), "ProductId", pen, "Amount", 2.0);
			Open();

			Click("chkFlag2");
			Assert.Contains("Buyer", Names());
			Assert.DoesNotContain("Idle", Names());
			Click("chkFlag3");
			Assert.DoesNotContain("Buyer", Names());
			Assert.Contains("Idle", Names());
			Click("chkFlag1");
			Assert.Contains("Buyer", Names());

			// Idle is listed first and goes; deletion stops at Buyer, who has order lines.
			Select("Idle", "Buyer");
			// One prompt covers the whole selection, and its text is what Click returns; the
			// counts check the table as well as the view.
			Assert.Equal("确定删除所选客户？\n", Click("btnDelete", Ui.Reply(DialogResult.Yes)));
			Assert.Equal(0, AppObjects.AccessDB.Count("Customer_List", "Id=" + idle));
			Assert.Equal(1, AppObjects.AccessDB.Count("Customer_List", "Id=" + buyer));
			Assert.DoesNotContain("Idle", Names());
			form.Close();
		}

		[Fact]
		public void MemoDayFilterListsAnniversariesOfTheNextSevenDays()
		{
			DateTime t = DateTime.Today;
			// Each memo date falls in an earlier year, so only month and day decide the match.
			// Today through seven days ahead match; eight days ahead and yesterday do not, and a
			// DBNull date never does.
			Add("In 3 days", memo: t.AddDays(3).AddYears(-20));
			Add("In 7 days", memo: t.AddDays(7).AddYears(-5));
			Add("Today", memo: t.AddYears(-1));
			Add("In 8 days", memo: t.AddDays(8).AddYears(-20));
			Add("Yesterday", memo: t.AddDays(-1).AddYears(-3));
			Add("No date", memo: DBNull.Value);
			Open();
			Click("chkMemoDay");
			List<string> names = Names();
			Assert.Equal(new[] { "In 3 days", "In 7 days", "Today" }, names.OrderBy(n => n));
			Click("chkMemoDay");
			Assert.Contains("No date", Names());
			form.Close();
		}

		[Fact]
		public void SelectedCustomersGetSmsMailAndActionRecords()
		{
			int mia = Add("Mia", "13911111111", "mia@x.cn");
			Add("Max", "13922222222", "max@x.cn");
			Add("Nil");
			MainForm main = new MainForm();
			main.Show();
			Open(main.MdiChildren.OfType<CustomerListForm>().Single());
			Select("Mia", "Max", "Nil");
			string mobiles = Ui.Opened(Press("mnuSM"), f => Ui.Get<TextEdit>(f, "txtMobile").Text);
			// Nil has no mobile, so only two numbers reach the SMS form's comma-separated field;
			// sorting them means their order is not checked.
			Assert.Equal(new[] { "13911111111", "13922222222" }, mobiles.Split(',').OrderBy(s => s));

			// There is no mail program here: an xdg-open first on PATH stands in and records what it is handed.
			string link = "mailto:" + string.Join(";", Names().Where(n => n == "Mia" || n == "Max").Select(n => n.ToLower() + "@x.cn"));
			string path = Environment.GetEnvironmentVariable("PATH"), said = Path.Combine(fx.Folder, "said");
			// The script writes its arguments to a temporary name and then renames the file, so
			// the wait loop below sees the file only once it is complete.
			File.WriteAllText(Path.Combine(fx.Folder, "xdg-open"), "#!/bin/sh\necho \"$@\" > " + said + "~ && mv " + said + "~ " + said + "\n");
			Process.Start("chmod", "+x " + Path.Combine(fx.Folder, "xdg-open")).WaitForExit();
			Environment.SetEnvironmentVariable("PATH", fx.Folder + ":" + path);
			try
			{
				Click("mnuMail");
			}
			finally
			{
				// PATH is restored even if the click throws, so later launches in this process
				// find the usual programs.
				Environment.SetEnvironmentVariable("PATH", path);
			}
			// The launch can finish after Click returns, so this waits up to 50 × 100 ms, five
			// seconds, before reading.
			for (int i = 0; i < 50 && !File.Exists(said); i++) System.Threading.Thread.Sleep(100);
			// The expected link holds the two addresses in grid order, each a lower-cased name
			// plus the domain as Add stored it, joined by semicolons; Nil, with no email, is left
			// out.
			Assert.Equal(link + "\n", File.ReadAllText(said));

			// Action records: two added for Mia (the first try, without a subject, refused), kept apart from Max's.
			DbFixture.Add("Customer_Action", "CustomerId", mia + 1, "Subject", "Max's", "StartDate", DateTime.Today, "EndDate", DateTime.Today);
			// A record with the next id and the subject Max's is added first; the scheduler opened
			// for Mia must hold only her own actions.
			Select("Mia");
			Click("mnuScheduler");
			CustomerSchedulerForm actions = main.MdiChildren.OfType<CustomerSchedulerForm>().Single();
			Assert.Equal(mia, actions.CustomerId);
			BarButtonItem btnNew = Ui.Get<BarButtonItem>(actions, "btnNew");
			// The first handler presses OK with an empty subject and blocks on the refusal, which
			// Reply(OK) answers; only then is Call filled in and saved, and Ui.Modal returns the
			// refusal's text.
			Assert.Equal("请输入主题\n", Ui.Modal(btnNew.PerformClick,
				f => { Ui.Get<SimpleButton>(f, "btnOk").PerformClick(); Ui.Fill("txtSubject", "Call")(f); }, Ui.Reply(DialogResult.OK)));
			Ui.Modal(btnNew.PerformClick, Ui.Fill("txtSubject", "Visit"));
			actions.Close();
			Click("mnuScheduler");
			actions = main.MdiChildren.OfType<CustomerSchedulerForm>().Single();
			Assert.Equal(new[] { "Call", "Visit" }, Ui.Get<DevExpress.XtraScheduler.SchedulerControl>(actions, "schedulerControl1").Appointments.Select(x => x.Subject).OrderBy(x => x));
			Assert.Equal(2, AppObjects.AccessDB.Count("Customer_Action", "CustomerId=" + mia));
			main.Close();
		}

		[Fact]
		public void ExportsListedRowsToExcelTextListsAndPrintPreview()
		{
			Add("Xena", "13733333333", "xena@x.cn");
			Add("Yuri");
			Open();
			string xls = Path.Combine(fx.Folder, "list.xls");
			// Ui.Pick answers the save dialog with the path and Reply(No) declines opening the
			// file; the sheet's headers are the Chinese column captions in this order.
			Assert.Equal("是否要打开刚刚导出的Excel文件？\n", Click("btnExportToExcel", Ui.Pick(xls), Ui.Reply(DialogResult.No)));
			DataTable t = Tools.GetExcelTable(xls, 0);
			Assert.Equal(new[] { "首拼", "名称", "客户来源", "区域", "类型", "客户评分", "电话", "手机", "传真", "邮箱", "网站", "创建时间" },
				t.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Equal(Names(), t.Rows.Cast<DataRow>().Select(r => r["名称"].ToString()));

			string[] fields = { "Email", "Mobile" }, items = { "btnExportMailList", "btnExportMobileList" };
			for (int k = 0; k < 2; k++)
			{
				string txt = Path.Combine(fx.Folder, fields[k] + ".txt");
				Click(items[k], Ui.Pick(txt), Ui.Reply(DialogResult.No));
				Assert.Equal(Enumerable.Range(0, view.RowCount).Select(i => view.GetRowCellValue(i, fields[k]).ToString()).Where(s => s != ""),
					File.ReadAllLines(txt));
			}
			Assert.Contains("xena@x.cn", File.ReadAllLines(Path.Combine(fx.Folder, "Email.txt")));

			Assert.Equal("PrintPreviewDialog", Ui.Opened(Press("btnPrint")));
			form.Close();
		}

		[Fact]
		public void EnvelopeLabelsFillPagesOfTwentyInListOrder()
		{
			for (int i = 1; i <= 21; i++) Add("Label " + i, "1370000" + i);
			Open();
			string htm = Path.Combine(fx.Folder, "cards.htm");
			Click("btnExportMailCard", Ui.Pick(htm), Ui.Reply(DialogResult.No));
			string s = File.ReadAllText(htm);
			// n counts every listed customer: the 21 added here plus any left by other tests. For
			// n = 21, (21 + 19) / 20 gives 2 pages of 20 cells, with the last 19 cells empty.
			int n = view.RowCount, pages = (n + 19) / 20;
			Assert.Equal(pages, Regex.Matches(s, "<table").Count);
			List<string> cells = Regex.Matches(s, "<td[^>]*>(.*?)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
			Assert.Equal(pages * 20, cells.Count);
			for (int i = 0; i < n; i++)
			{
				Assert.Equal(view.GetRowCellValue(i, "Address") + "<br>" + Names()[i] + "（收）<br>" + view.GetRowCellValue(i, "Mobile"), cells[i]);
			}
			Assert.All(cells.Skip(n), c => Assert.Equal("", c));
			form.Close();
		}

		[Fact]
		public void SavedLayoutsAreListedRestoredAndDroppedWhenTheirFileIsGone()
		{
			string data = FileHelper.CurrentProcessDirectory + "Data" + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(data);
			try
			{
				Open();
				GridColumn fax = view.Columns.ColumnByName("Fax");
				Click("btnSaveGridLayout", Ui.Fill("txtName", "wide"));
				Assert.True(File.Exists(data + "Customer_wide.xml"));
				fax.Visible = false;
				Click("btnSaveGridLayout", Ui.Fill("txtName", "narrow"));
				Assert.Equal(1, AppObjects.AccessDB.Count("System_GridLayout", "Type=1 And Selected=True And Name='narrow'"));

				BarSubItem items = Ui.Get<BarSubItem>(form, "bsLayoutItems");
				// The lambda reads items when it is called, so once items is reassigned below it
				// searches the new form's sub-menu.
				Func<string, BarCheckItem> item = name => (BarCheckItem)items.ItemLinks.Cast<BarItemLink>().Single(l => l.Item.Caption == name).Item;
				item("wide").PerformClick();
				Assert.True(fax.Visible);
				Assert.False(item("narrow").Checked);
				Assert.Equal(1, AppObjects.AccessDB.Count("System_GridLayout", "Type=1 And Selected=True And Name='wide'"));
				form.Close();

				// A new list lists both layouts and starts with the selected one.
				Open();
				items = Ui.Get<BarSubItem>(form, "bsLayoutItems");
				Assert.True(item("wide").Checked);
				Assert.Equal(new[] { "narrow", "wide" }, items.ItemLinks.Cast<BarItemLink>().Select(l => l.Item.Caption).OrderBy(c => c));

				File.Delete(data + "Customer_narrow.xml");
				BarItemLink link = items.ItemLinks.Cast<BarItemLink>().Single(l => l.Item.Caption == "narrow");
				// The item's Click handler is invoked with its link; because narrow's file is
				// gone, its table row and menu entry are removed and only wide is left.
				Ui.Call(link.Item, "Click", link);
				Assert.Equal(0, AppObjects.AccessDB.Count("System_GridLayout", "Name='narrow'"));
				Assert.Equal(1, items.ItemLinks.Count);
				form.Close();
			}
			finally
			{
				File.Delete(data + "Customer_wide.xml");
				File.Delete(data + "Customer_narrow.xml");
			}
		}

		[Fact]
		public void CustomColumnsAddEnabledFieldsHiddenOnce()
		{
			Open();
			// The field is enabled only after the list has opened, yet the column exists after the
			// clicks, so the button reads the custom fields when it is pressed.
			AppObjects.AccessDB.ExecuteNoQuery("Update System_CustomFields Set Enabled=True, Caption='生日' Where TableName='Customer_List' And Name='CustomField1'");
			try
			{
				Click("btnCustomColumns");
				Click("btnCustomColumns");
				// Single shows the second click added no duplicate column, and the new column
				// starts hidden.
				GridColumn c = view.Columns.Cast<GridColumn>().Single(x => x.Name == "CustomField1");
				Assert.False(c.Visible);
				Form chooser = Application.OpenForms.Cast<Form>().Single(f => f.Text == "自定义栏目");
				// The chooser's first control is its list; its items are the grid columns
				// themselves, shown by caption, and the ID column is not offered.
				CheckedListBox list = (CheckedListBox)chooser.Controls[0];
				int i = list.Items.IndexOf(c);
				Assert.Contains("生日", list.Items.Cast<object>().Select(o => o.ToString()));
				Assert.DoesNotContain("ID", list.Items.Cast<object>().Select(o => o.ToString()));
				list.SetItemChecked(i, true);
				Assert.True(c.Visible);
				chooser.Close();
			}
			finally
			{
				AppObjects.AccessDB.ExecuteNoQuery("Update System_CustomFields Set Enabled=False Where Name='CustomField1'");
			}
			form.Close();
		}
	}
}
