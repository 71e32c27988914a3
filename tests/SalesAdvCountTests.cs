using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BraraTia.zkCRM;
using BraraTia.zkCRM.Sales;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraNavBar;
using Xunit;

namespace Tests
{
	public class SalesAdvCountTests : IClassFixture<SalesData>
	{
		// Opens the form on the nav bar item (its link clicked) with the current date set.
		static SalesAdvCountForm Open(string navItem)
		{
			SalesAdvCountForm form = new SalesAdvCountForm();
			form.Show();
			Nav(form, navItem);
			Ui.Get<DateEdit>(form, "CurrentDate").DateTime = new DateTime(2024, 6, 5);
			return form;
		}

		static void Nav(Form form, string navItem)
		{
			NavBarItem item = Ui.Get<NavBarItem>(form, navItem);
			NavBarItemLink link = Ui.Get<NavBarControl>(form, "navBarControl1").Groups.SelectMany(g => g.ItemLinks).First(l => l.Item == item);
			Ui.Get<NavBarControl>(form, "navBarControl1").SelectedLink = link;
			Ui.Call(item, "RaiseLinkClicked", link);
		}

		// Runs the analysis: the messages seen, then the bound table as "caption|cells;row cells;..."
		static string Start(Form form, out string table)
		{
			string seen = Ui.Modal(() => Ui.Get<BarItem>(form, "btnStart").PerformClick());
			DataTable t = (DataTable)Ui.Get<GridControl>(form, "gridControl1").DataSource;
			table = t == null ? "" : string.Join(";", t.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
			return seen;
		}

		static string Caption(Form form, int column)
		{
			return ((DataTable)Ui.Get<GridControl>(form, "gridControl1").DataSource).Columns[column].Caption;
		}

		[Fact]
		public void SalesYearOnYearByQuarterAndMonthChartExportPrint()
		{
			using (SalesAdvCountForm form = Open("navBarItem2"))
			{
				string table;
				Start(form, out table);
				Assert.Equal("去年,200,0,0,50,250;本年,0,1520,0,0,1520;增长幅度,#,#,#,#," + (1270m / 250m).ToString("p"), table);
				Assert.Equal("第1季度(2023-Q1比对2024-Q1)", Caption(form, 1));
				ChartControl chart = Ui.Get<ChartControl>(form, "chartControl1");
				Assert.Equal("第1季度=200,第2季度=0,第3季度=0,第4季度=50", SalesData.Points(chart, 0));
				Assert.Equal("第1季度=0,第2季度=1520,第3季度=0,第4季度=0", SalesData.Points(chart, 1));

				Ui.Get<ImageComboBoxEdit>(form, "ddlTimeUnit1").SelectedIndex = 1;
				Start(form, out table);
				Assert.Equal("去年,0,0,200,0,0,0,0,0,0,0,0,50,250", table.Split(';')[0]);
				Assert.Equal("本年,0,0,0,0,1120,400,0,0,0,0,0,0,1520", table.Split(';')[1]);
				Assert.Equal("第12月(2023-12比对2024-12)", Caption(form, 12));

				string file = Path.Combine(Path.GetTempPath(), "zkcrm-adv-" + Guid.NewGuid().ToString("N") + ".xls");
				string seen = Ui.Modal(() => Ui.Get<BarItem>(form, "btnExport").PerformClick(), Ui.Pick(file), Ui.Reply(DialogResult.No));
				Assert.Equal("是否要打开刚刚导出的Excel文件？\n", seen);
				DataTable xls = Tools.GetDataTable(file, "Sheet1", "");
				File.Delete(file);
				Assert.Equal("本年,0,0,0,0,1120,400,0,0,0,0,0,0,1520", string.Join(",", xls.Rows[1].ItemArray));

				Assert.Equal("PrintPreviewDialog", Ui.Opened(() => Ui.Get<BarItem>(form, "btnPrint").PerformClick()));

				// Quarters and months by weeks of seven days, each starting where the last ended, the last cut at the period's end.
				Ui.Get<ImageComboBoxEdit>(form, "ddlHistoryType").SelectedIndex = 1;
				Ui.Get<ImageComboBoxEdit>(form, "ddlTimeUnit1").SelectedIndex = 1;
				Start(form, out table);
				Assert.Equal("本季度,0,0,0,0,1000,120,0,0,100,300,0,0,0,1520", table.Split(';')[1]);
				Assert.Equal("第13周(2024-03-25至2024-03-31比对2024-06-24至2024-06-30)", Caption(form, 13));
				Ui.Get<ImageComboBoxEdit>(form, "ddlHistoryType").SelectedIndex = 2;
				Start(form, out table);
				Assert.Equal("第2周(2024-05-08至2024-05-14比对2024-06-08至2024-06-14)", Caption(form, 2));
				Assert.Equal("第5周(2024-05-29至2024-05-31比对2024-06-29至2024-06-30)", Caption(form, 5));
				Assert.Equal("上月,1120,0,0,0,0,1120", table.Split(';')[0]);
			}
		}

		// Last week and this week both run Monday to Sunday, so each day is paired with the same weekday.
		[Fact]
		public void WeekOnWeekPairsTheSameWeekdays()
		{
			using (SalesAdvCountForm form = Open("navBarItem2"))
			{
				Ui.Get<ImageComboBoxEdit>(form, "ddlHistoryType").SelectedIndex = 3;
				string table;
				Start(form, out table);
				Assert.Equal("第1天(2024-05-27比对2024-06-03)", Caption(form, 1));
				Assert.Equal("第7天(2024-06-02比对2024-06-09)", Caption(form, 7));
				Assert.Equal("上周,0,0,0,0,0,0,100,100;本周,300,0,0,0,0,0,0,300;增长幅度,#,#,#,#,#,#,#," + (2m).ToString("p"), table);

				// A Sunday is the last day of this week, not the eve of the next.
				Ui.Get<DateEdit>(form, "CurrentDate").DateTime = new DateTime(2024, 6, 9);
				string sunday;
				Start(form, out sunday);
				Assert.Equal(table, sunday);
				Assert.Equal("第7天(2024-06-02比对2024-06-09)", Caption(form, 7));
			}
		}

		// Period on period: each slice against the one before; a range shorter than one unit more than its unit is
		// refused with a message and the last result stays.
		[Fact]
		public void PeriodOnPeriodAndRangesShorterThanTheUnit()
		{
			using (SalesAdvCountForm form = Open("navBarItem7"))
			{
				DateEdit date1 = Ui.Get<DateEdit>(form, "Date1"), date2 = Ui.Get<DateEdit>(form, "Date2");
				ImageComboBoxEdit unit = Ui.Get<ImageComboBoxEdit>(form, "ddlTimeUnit2");
				date1.DateTime = new DateTime(2024, 4, 1);
				date2.DateTime = new DateTime(2024, 6, 30);
				unit.SelectedIndex = 1;
				string table, before;
				Assert.Equal("", Start(form, out before));
				Assert.Equal("数据,0,1120,400,1520;环比,,#," + (-720m / 1120m).ToString("p") + ",", before);
				Assert.Equal("第3月(2024-06)", Caption(form, 3));

				int[] least = { 93, 32, 8, 2 };
				for (int i = 0; i < 4; i++)
				{
					unit.SelectedIndex = i;
					date2.DateTime = date1.DateTime.AddDays(least[i] - 1);
					Assert.Equal("请选择大于设定时间范围的单位\n", Start(form, out table));
					Assert.Equal(before, table);
					date2.DateTime = date1.DateTime.AddDays(least[i]);
					Assert.Equal("", Start(form, out table));
					Assert.NotEqual(before, table);
					before = table;
				}
				date2.DateTime = date1.DateTime;
				Assert.Equal("请选择大于设定时间范围的单位\n", Start(form, out table));

				// Weeks run Monday to Sunday: from Sunday 06-02 to Monday 06-10 both end days are counted.
				unit.SelectedIndex = 2;
				date1.DateTime = new DateTime(2024, 6, 2);
				date2.DateTime = new DateTime(2024, 6, 10);
				Start(form, out table);
				Assert.Equal("数据,100,300,0,400", table.Split(';')[0]);
				Assert.Equal("第1周(2024-05-27至2024-06-02)", Caption(form, 1));
			}
		}

		// New customers counted by the chosen classification (type, origin or a custom field) and sales by product.
		[Fact]
		public void NewCustomersByClassificationAndSalesByProduct()
		{
			using (SalesAdvCountForm form = Open("navBarItem1"))
			{
				string table;
				Start(form, out table);
				Assert.Equal("去年,1,0,0,0,1;本年,1,2,0,0,3", table.Substring(0, table.LastIndexOf(';')));
				BarSubItem sub = Ui.Get<BarSubItem>(form, "bsSubType");
				CheckedComboBoxEdit types = Ui.Get<CheckedComboBoxEdit>(form, "chkDataType1");
				foreach (var c in new[] { new { Item = 0, Check = "普通客户", Rows = "去年,0,0,0,0,0;本年,1,1,0,0,2" },
					new { Item = 1, Check = "网络", Rows = "去年,1,0,0,0,1;本年,0,1,0,0,1" },
					new { Item = 3, Check = "金牌", Rows = "去年,1,0,0,0,1;本年,0,0,0,0,0" } })
				{
					sub.ItemLinks[c.Item].Item.PerformClick();
					Assert.True(((BarCheckItem)sub.ItemLinks[c.Item].Item).Checked);
					Assert.Equal(1, sub.ItemLinks.Cast<BarItemLink>().Count(l => ((BarCheckItem)l.Item).Checked));
					types.Properties.Items.Cast<DevExpress.XtraEditors.Controls.CheckedListBoxItem>().First(i => i.Description == c.Check).CheckState = CheckState.Checked;
					Start(form, out table);
					Assert.Equal(c.Rows, table.Substring(0, table.LastIndexOf(';')));
				}
				// Back on the nav item the list is customer types again, and so is the filter.
				Nav(form, "navBarItem1");
				types.Properties.Items.Cast<DevExpress.XtraEditors.Controls.CheckedListBoxItem>().First(i => i.Description == "普通客户").CheckState = CheckState.Checked;
				Start(form, out table);
				Assert.Equal("去年,0,0,0,0,0;本年,1,1,0,0,2", table.Substring(0, table.LastIndexOf(';')));
			}
			using (SalesAdvCountForm form = Open("navBarItem2"))
			{
				Ui.Get<CheckedComboBoxEdit>(form, "chkDataType1").Properties.Items[0].CheckState = CheckState.Checked;
				string table;
				Start(form, out table);
				Assert.Equal("本年,0,1300,0,0,1300", table.Split(';')[1]);
			}
		}
	}
}
