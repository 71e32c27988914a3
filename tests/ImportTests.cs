using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using BraraTia.zkCRM;
using BraraTia.zkCRM.Customer;
using BraraTia.zkCRM.Utils;
using DevExpress.XtraEditors;
using Lassalle.Flow;
using Xunit;

namespace Tests
{
	public class ImportTests : IClassFixture<DbFixture>
	{
		readonly DbFixture db;

		public ImportTests(DbFixture db) { this.db = db; }

		static void Click(Form f, string button) { Ui.Get<SimpleButton>(f, button).PerformClick(); }

		// The answers for one import: the wizard chooses the file and sheet, maps (drawing one link by mouse where given),
		// imports, waits until done and closes; then the file dialog, the mapping dialog and the message box.
		static Action<Form>[] Run(string file, int sheet = 0, int fromIndex = -1, int toIndex = 0)
		{
			return new Action<Form>[] { Ui.Closing(f =>
			{
				ButtonEdit txt = Ui.Get<ButtonEdit>(f, "txtFile");
				Ui.Call(txt, "OnButtonClick", txt.Properties.Buttons[0]);
				Ui.Get<ImageComboBoxEdit>(f, "ddlTable").SelectedIndex = sheet;
				Click(f, "btnMap");
				Click(f, "btnImport");
				while (!Ui.Get<SimpleButton>(f, "btnClose").Enabled) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
			}), Ui.Pick(file), m =>
			{
				AddFlow flow = Ui.Get<AddFlow>(m, "flowAppoint");
				try
				{
					if (fromIndex >= 0)
					{
						Ui.Call(flow, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 50, 19 + fromIndex * 40, 0));
						Ui.Call(flow, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 410, 19 + toIndex * 40, 0));
					}
				}
				finally { Click(m, "btnOk"); }
			}, Ui.Reply(DialogResult.OK) };
		}

		[Fact]
		public void CustomerListImportsCsvXlsAndMdb()
		{
			string csv = Path.Combine(db.Folder, "kh.csv"), xls = Path.Combine(db.Folder, "kh.xls"), mdb = Path.Combine(db.Folder, "kh.mdb");
			File.WriteAllText(csv, "客户名称,手机,类型,区域\n北京科技,138001,重要客户,本地\n\"重庆火锅\",\"138002,138003\",没有的类型,外地\n");
			DbFixture.Xls(xls, new[] { "名称", "电话", "来源" }, new[] { "上海贸易", "021-1234", "网络" });
			File.WriteAllBytes(mdb, new byte[0]);
			using (MSAccessEntry m = new MSAccessEntry("Provider=Microsoft.Jet.Oledb.4.0;Data Source=" + mdb))
			{
				m.Open();
				m.ExecuteNoQuery("Create Table 客户 (名称 VARCHAR(50), Mail VARCHAR(50))");
				m.ExecuteNoQuery("Insert Into 客户 Values ('广州物流', 'a@b.cn')");
			}

			CustomerListForm list = new CustomerListForm();
			list.Show();
			string seen = "";
			// The xls's second sheet is chosen; the mdb's Mail column is linked by hand to 邮箱, the fifth target.
			foreach (Action<Form>[] run in new[] { Run(csv), Run(xls, 1), Run(mdb, 0, 1, 4) })
				seen += Ui.Modal(() => Ui.Get<DevExpress.XtraBars.BarButtonItem>(list, "btnImport").PerformClick(), run);
			list.Close();
			Assert.Equal("导入完成：成功 2 条，失败 0 条。\n导入完成：成功 1 条，失败 0 条。\n导入完成：成功 1 条，失败 0 条。\n", seen);

			DataTable t = AppObjects.AccessDB.GetDataTable("c", "Select Title, Name, Alpha, Mobile, Tel, Email, Type, OriginType, AreaType, FullText From Customer_List Order By Id");
			string day = "C" + DateTime.Now.ToString("yyyyMMdd") + "-";
			string[] rows = {
				day + "1|北京科技|B|138001|||2|0|1|",
				day + "2|重庆火锅|C|138002,138003|||0|0|2|",
				day + "3|上海贸易|S||021-1234||0|1|0|",
				day + "4|广州物流|G|||a@b.cn|0|0|0|" };
			Assert.Equal(rows.Length, t.Rows.Count);
			for (int i = 0; i < rows.Length; i++)
			{
				DataRow r = t.Rows[i];
				Assert.Equal(rows[i], string.Join("|", r[0], r[1], r[2], r[3], r[4], r[5], r[6], r[7], r[8], ""));
				Assert.Contains((string)r["Name"], (string)r["FullText"]);
			}
			// The search text takes type names only when they were found.
			Assert.Contains("重要客户", (string)t.Rows[0]["FullText"]);
			Assert.DoesNotContain("没有的类型", (string)t.Rows[1]["FullText"]);

			// The mapping dialog closes with OK when OK is pressed.
			ImportFieldMappingForm dlg = new ImportFieldMappingForm { srcColumns = new[] { "名称" }, destColumns = AppObjects.CustomerColumnCaptions };
			DialogResult result = DialogResult.None;
			Ui.Modal(() => result = dlg.ShowDialog(), f => Click(f, "btnOk"));
			Assert.Equal(DialogResult.OK, result);
		}

		// Products: caption → column, type name → id, no Title or Alpha; Stop takes effect after the row in hand.
		[Fact]
		public void ProductTableImportStopsBetweenRows()
		{
			DataTable src = new DataTable();
			src.Columns.Add("品名");
			src.Columns.Add("分类");
			src.Columns.Add("价格");
			src.Rows.Add("打印纸", "默认分类", "25.5");
			src.Rows.Add("墨盒", "默认分类", "80");
			Hashtable map = new Hashtable { { "品名", "产品名称" }, { "分类", "产品类型" }, { "价格", "市场价格" } };
			ImportTableClass imp = new ImportTableClass(0, src, map, "Sales_Product_List");
			List<string> events = new List<string>();
			imp.ImportRowEvent += (total, current, ok) => { events.Add(total + "/" + current + ":" + ok); imp.Stop(); };
			imp.ImportEvent += m => events.Add(m);
			imp.Start();
			Assert.Equal(new[] { "2/1:True", "OK" }, events);
			ArrayList row = AppObjects.AccessDB.GetRowValues("Select Name, Type, SalesPrice From Sales_Product_List");
			Assert.Equal(new object[] { "打印纸", 1, 25.5m }, row.ToArray());

			// A source column missing from the table is reported through the event, not thrown.
			map.Add("缺少的列", "");
			events.Clear();
			imp = new ImportTableClass(0, src, map, "Sales_Product_List");
			imp.ImportEvent += m => events.Add(m);
			imp.Start();
			Assert.StartsWith("Error:", events[0]);
		}
	}
}
