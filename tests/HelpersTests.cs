/*
 * Tests the shared helpers against the DbFixture database. The areas covered are custom-field
 * editors on the customer form, the lunar calendar, nested type names, flow numbers, combo and
 * date-filter lists, Excel reading, SQL string builders and small conversions. Most checks pass in
 * a known input and compare the exact string or value returned. Several tests insert rows first so
 * the helper has data to read.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BraraTia.zkCRM;
using BraraTia.zkCRM.Customer;
using BraraTia.zkCRM.XmlObject;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Xunit;

namespace Tests
{
	public class HelpersTests : IClassFixture<DbFixture>
	{
		readonly DbFixture db;

		public HelpersTests(DbFixture db) { this.db = db; }

		// Types 1 to 7 on enabled fields (CustomField8 stays off); filled in for a new customer, saved, shown again.
		[Fact]
		public void CustomerInfoFormShowsAndSavesEachCustomFieldType()
		{
			string[] args = { "默认文本", "金,银,铜", "读书,旅游,运动", "", "", "", "", "" };
			for (int i = 1; i <= 8; i++)
				AppObjects.AccessDB.ExecuteNoQuery(string.Format("Update System_CustomFields Set Type={0}, Arg='{1}', Enabled={2} Where TableName='Customer_List' And Name='CustomField{0}'", i, args[i - 1], i < 8));
			string kinds = "", shown = "";
			Func<Form, Control.ControlCollection> fields = f => Ui.Get<XtraScrollableControl>(f, "scrCustomFields").Controls;
			Ui.Modal(() => new CustomerInfoForm().ShowDialog(), Ui.Closing(f =>
			{
				Control.ControlCollection c = fields(f);
				// Labels are skipped, so the string records each editor's name and type in control
				// order.
				kinds = string.Join(",", c.Cast<Control>().Where(x => !(x is LabelControl)).Select(x => x.Name + ":" + x.GetType().Name));
				shown = c["CustomField1"].Text;
				c["CustomField1"].Text = "abc";
				((ImageComboBoxEdit)c["CustomField2"]).SelectedIndex = 2;
				// Index 2 stores 银, the second choice, so one entry comes before 金. Checking items
				// 0 and 2 stores 读书,运动, which the reopened form shows with a space after the
				// comma.
				CheckedListBoxItemCollection items = ((CheckedComboBoxEdit)c["CustomField3"]).Properties.Items;
				items[0].CheckState = items[2].CheckState = CheckState.Checked;
				c["CustomField4"].Text = "第一行\r\n第二行";
				((CalcEdit)c["CustomField5"]).EditValue = 12.5m;
				((TrackBarControl)c["CustomField6"]).EditValue = 5;
				((ButtonEdit)c["CustomField7"]).EditValue = "/tmp/合同.pdf";
				Ui.Get<TextEdit>(f, "txtName").Text = "测试客户";
				Ui.Get<SimpleButton>(f, "btnOk").PerformClick();
			}));
			Assert.Equal("CustomField1:TextEdit,CustomField2:ImageComboBoxEdit,CustomField3:CheckedComboBoxEdit,CustomField4:MemoEdit,"
				+ "CustomField5:CalcEdit,CustomField6:TrackBarControl,CustomField7:ButtonEdit", kinds);
			Assert.Equal("默认文本", shown);
			object[] saved = { "abc", "银", "读书,运动", "第一行\r\n第二行", "12.5", "5", "/tmp/合同.pdf" };
			int id = (int)AppObjects.AccessDB.GetValue("Select Id From Customer_List Where Name='测试客户'");
			// Every value reads back from its column as the text listed in saved, including the
			// number 12.5 and the track position 5.
			Assert.Equal(saved, AppObjects.AccessDB.GetRowValues("Select CustomField1, CustomField2, CustomField3, CustomField4, CustomField5, CustomField6, CustomField7 From Customer_List Where Id=" + id).ToArray());

			shown = Ui.Opened(() => new CustomerInfoForm { Id = id }.ShowDialog(), f =>
			{
				Control.ControlCollection c = fields(f);
				return string.Join("|", c["CustomField1"].Text, ((ImageComboBoxEdit)c["CustomField2"]).EditValue, c["CustomField3"].Text,
					c["CustomField4"].Text, ((CalcEdit)c["CustomField5"]).EditValue, ((TrackBarControl)c["CustomField6"]).Value, ((ButtonEdit)c["CustomField7"]).EditValue);
			});
			Assert.Equal("abc|银|读书, 运动|第一行\r\n第二行|12.5|5|/tmp/合同.pdf", shown);
		}

		[Fact]
		public void ChineseDayGivesLunarDateAndHolidays()
		{
			// The result is the Gregorian date, the stem-branch year, the lunar month and day,
			// then any festival; 18:00 on 9 February still counts as that day.
			Assert.Equal("2024年2月10日 甲辰年 正月初一 春节", Tools.GetChineseDay(new DateTime(2024, 2, 10)));
			Assert.Equal("2024年2月9日 癸卯年 腊月三十 除夕", Tools.GetChineseDay(new DateTime(2024, 2, 9, 18, 0, 0)));
			Assert.Equal("2024年10月1日 甲辰年 八月廿九 国庆节", Tools.GetChineseDay(new DateTime(2024, 10, 1)));
			// This day is the first of a leap second month, marked with 闰.
			Assert.Equal("2023年3月22日 癸卯年 闰二月初一", Tools.GetChineseDay(new DateTime(2023, 3, 22)));
			// This date gives an empty string instead of a lunar reading.
			Assert.Equal("", Tools.GetChineseDay(new DateTime(1900, 6, 1)));
		}

		// Names run from the top type down; sub-groups list the group, its children, then theirs.
		[Fact]
		public void NestedTypesGiveFullNameAndSubGroups()
		{
			// All three types sit under type 1, shown as 普通客户: 华北 and 华南 directly, and 北京 under
			// 华北.
			int north = DbFixture.Add("Customer_Type", "Name", "华北", "ParentId", 1);
			int beijing = DbFixture.Add("Customer_Type", "Name", "北京", "ParentId", north);
			int south = DbFixture.Add("Customer_Type", "Name", "华南", "ParentId", 1);
			Assert.Equal("普通客户/华北/北京", Tools.GetTypeName("Customer_Type", beijing));
			// Id 0 names no type, so the result is an empty string.
			Assert.Equal("", Tools.GetTypeName("Customer_Type", 0));
			Assert.Equal(string.Join(",", 1, north, south, beijing), Tools.GetSubGroups("Customer_Type", 1));
			// A type with no children yields only its own id.
			Assert.Equal(beijing.ToString(), Tools.GetSubGroups("Customer_Type", beijing));
		}

		// The next number follows the newest title of today; other days' titles do not count.
		[Fact]
		public void FlowNumberFollowsTodaysNewestTitle()
		{
			string today = DateTime.Now.ToString("yyyyMMdd");
			// Before any title exists for today, the count starts at 1; "Order" takes the prefix S
			// and "Customer" takes C.
			Assert.Equal("S" + today + "-1", Tools.GetFlowNumber("Order"));
			DbFixture.Add("Customer_List", "Name", "甲", "Title", "C" + today + "-9");
			DbFixture.Add("Customer_List", "Name", "乙", "Title", "C20000101-50");
			// Today's -9 makes the next customer number -10, whatever the larger -50 on another
			// day.
			Assert.Equal("C" + today + "-10", Tools.GetFlowNumber("Customer"));
		}

		[Fact]
		public void ComboBoxListsAndDateFilters()
		{
			ImageComboBoxEdit ddl = new ImageComboBoxEdit();
			Tools.FillImageComboBoxList(ddl, "Customer_Type", "2");
			// An empty item comes first; "2" selects id 2, and an unknown value such as 99 leaves
			// the empty first item selected.
			Assert.Equal(",普通客户,重要客户,合作伙伴", string.Join(",", ddl.Properties.Items.Cast<ImageComboBoxItem>().Select(i => i.Description)));
			Assert.Equal(2, ddl.EditValue);
			ImageComboBoxEdit other = new ImageComboBoxEdit();
			Tools.FillImageComboBoxList(other, "Customer_Type", "99");
			Assert.Equal(0, other.SelectedIndex);
			Tools.FillImageComboBoxList(ddl, "Select Id, Name From Customer_AreaType");
			// With a query, the first column supplies values and the second supplies descriptions,
			// after an empty item of value 0.
			Assert.Equal("0|,1|本地,2|外地", string.Join(",", ddl.Properties.Items.Cast<ImageComboBoxItem>().Select(i => i.Value + "|" + i.Description)));

			ddl = new ImageComboBoxEdit();
			Tools.FillDateDropDownList(ddl, "StartDate", true, "全部");
			Assert.Equal("全部,今天,昨天,本周,上周,本月,上月,本季度,今年,明年,去年,前年", string.Join(",", ddl.Properties.Items.Cast<ImageComboBoxItem>().Select(i => i.Description)));
			// Each item's value is a SQL condition on StartDate. A Customer_Action with the given
			// date is inserted and counted under that condition, so true means the period includes
			// the date.
			Func<string, DateTime, bool> selects = (caption, date) =>
				AppObjects.AccessDB.Count("Customer_Action", "Id=" + DbFixture.Add("Customer_Action", "CustomerId", 1, "StartDate", date) + " And "
					+ ddl.Properties.Items.Cast<ImageComboBoxItem>().First(i => i.Description == caption).Value) == 1;
			// Weeks start on Monday: ((int)DayOfWeek + 6) % 7 is the number of days to go back, 0
			// on Monday, 2 on Wednesday and 6 on Sunday.
			DateTime today = DateTime.Today, monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7)), month = today.AddDays(1 - today.Day);
			// C# remainders keep the dividend's sign. In May, -(5 - 1) % 3 is -1, giving 1 April;
			// in December it is -2, giving 1 October; in January it is 0.
			DateTime quarter = month.AddMonths(-(month.Month - 1) % 3), year = month.AddMonths(1 - month.Month);
			// Each period: dates inside it (the last one with a late hour), then the days just outside.
			object[][] periods = {
				new object[] { "今天", today.AddHours(23) }, new object[] { "今天", today.AddDays(-1) },
				new object[] { "本周", monday, monday.AddDays(6).AddHours(23) }, new object[] { "本周", monday.AddDays(-1), monday.AddDays(7) },
				new object[] { "上周", monday.AddDays(-7), monday.AddHours(-1) }, new object[] { "上周", monday.AddDays(-8), monday },
				new object[] { "本月", month, month.AddMonths(1).AddMinutes(-1) }, new object[] { "本月", month.AddDays(-1), month.AddMonths(1) },
				new object[] { "上月", month.AddMonths(-1), month.AddMinutes(-1) }, new object[] { "上月", month.AddMonths(-1).AddDays(-1), month },
				new object[] { "本季度", quarter, quarter.AddMonths(3).AddMinutes(-1) }, new object[] { "本季度", quarter.AddDays(-1), quarter.AddMonths(3) },
				new object[] { "去年", year.AddYears(-1), year.AddMinutes(-1) }, new object[] { "去年", year.AddYears(-1).AddDays(-1), year } };
			// Entries at even indexes list dates the caption must select, and entries at odd
			// indexes list dates it must not.
			for (int p = 0; p < periods.Length; p++)
				for (int d = 1; d < periods[p].Length; d++)
					Assert.True(selects((string)periods[p][0], (DateTime)periods[p][d]) == (p % 2 == 0), periods[p][0] + " " + periods[p][d]);
		}

		// The first row names the columns (a repeated name gets "_"); Top limits the rows; one column is read; an empty
		// or missing sheet and a file not .xls give null.
		[Fact]
		public void ExcelTableTakesHeaderRowAndTop()
		{
			string xls = Path.Combine(db.Folder, "t.xls");
			DbFixture.Xls(xls, new[] { "名称", "名称", "电话" }, new[] { "甲", "A", "1" }, new[] { "乙", "B", "2" }, new[] { "丙", "C", "3" });
			DataTable t = Tools.GetExcelTable(xls, 1);
			Assert.Equal("名称,名称_,电话", string.Join(",", t.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
			Assert.Equal("甲A1,乙B2,丙C3", string.Join(",", t.Rows.Cast<DataRow>().Select(r => string.Concat(r.ItemArray))));
			Assert.Equal(2, Tools.GetExcelTable(xls, 1, 2).Rows.Count);
			Assert.Null(Tools.GetExcelTable(xls, 0));
			Assert.Null(Tools.GetExcelTable(xls, 2));
			DbFixture.Xls(xls, new[] { "名称" }, new[] { "甲" }, new[] { "乙" });
			t = Tools.GetExcelTable(xls, 1);
			Assert.Equal("名称:甲,乙", t.Columns[0].ColumnName + ":" + string.Join(",", t.Rows.Cast<DataRow>().Select(r => r[0])));
			Assert.Null(Tools.GetExcelTable(Path.ChangeExtension(xls, ".csv"), 0));
		}

		[Fact]
		public void SqlBuildersAndSmallHelpers()
		{
			XmlFieldCollection fields = new XmlFieldCollection();
			foreach (object[] f in new[] { new object[] { "Name", "O'Neil" }, new object[] { "Qty", 3 }, new object[] { "Flag", true },
				new object[] { "Memo", DBNull.Value }, new object[] { "Expr", "Sql:Qty+1" }, new object[] { "Note", "null" } })
				fields.Add(new XmlField((string)f[0], f[1]));
			// Single quotes are doubled, true becomes 1, DBNull and the string "null" both become
			// null, and a Sql: prefix passes the rest through unquoted.
			Assert.Equal("Insert Into T (Name,Qty,Flag,Memo,Expr,Note) Values ('O''Neil',3,1,null,Qty+1,null)", SqlHelper.GetInsertSqlString("T", fields));
			Assert.Equal("Update T Set Name='O''Neil',Qty=3,Flag=1,Memo=null,Expr=Qty+1,Note=null Where Id=1", SqlHelper.GetUpdateSqlString("T", fields, "Id=1"));
			// The one-field form puts spaces around = and leaves out Where when the condition is
			// empty.
			Assert.Equal("Update T Set A = 'x' Where Id=2|Update T Set A = 5|Update T Set A = A+1",
				string.Join("|", SqlHelper.GetUpdateSqlString("T", "A", "x", "Id=2"), SqlHelper.GetUpdateSqlString("T", "A", 5, ""), SqlHelper.GetUpdateSqlString("T", "A", "Sql:A+1", "")));
			// With no condition, the delete has no From.
			Assert.Equal("Delete T|Delete From T Where Id=1", SqlHelper.GetDeleteSqlString("T", "") + "|" + SqlHelper.GetDeleteSqlString("T", "Id=1"));
			Assert.Equal("Select Id From T|Select Id From T Where A=1 Order By Id Desc", SqlHelper.GetSelectString("T", "Id", "") + "|" + SqlHelper.GetSelectString("T", "Id", "A=1", "Id Desc"));
			DateTime d = new DateTime(2024, 5, 6, 7, 8, 9);
			Assert.Equal("Update T Set A = '" + d + "'", SqlHelper.GetUpdateSqlString("T", "A", d, ""));
			// Null and empty both give ''. A bare Sql: is quoted as text, false gives 0, and a
			// date is quoted in its default string form, the same form d gives on the left.
			Assert.Equal("''|''|'Sql:'|0|'" + d + "'", string.Join("|", SqlHelper.GetSqlValue(null), SqlHelper.GetSqlValue(""), SqlHelper.GetSqlValue("Sql:"), SqlHelper.GetSqlValue(false), SqlHelper.GetSqlValue(d)));
			Assert.Equal("1,2", SqlHelper.GetIdString("Select Id From Customer_Type Where Id<3 Order By Id"));
			// A query returning no rows gives "0" rather than an empty string.
			Assert.Equal("0", SqlHelper.GetIdString("Select Id From Customer_Type Where Id<0"));

			// 2.5 rounds up to 3, where Math.Round's default to-even rule would give 2; -2.7 goes
			// to -3 and 1.5E-05 goes to 0.
			Assert.Equal(new[] { 3, 2, 7, -3, 0 }, new[] { Tools.Round(2.5), Tools.Round(2.49), Tools.Round(7), Tools.Round(-2.7), Tools.Round(1.5E-05) });
			// The digest is expected in upper-case hexadecimal.
			Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Tools.GetMD5("abc"));
			// Length in GB2312 bytes: a Chinese character counts two.
			Assert.Equal(new[] { true, false, true }, new[] { new XmlField("N", "中文ab") { MaxLength = 6 }.IsValidValueLength,
				new XmlField("N", "中文ab") { MaxLength = 5 }.IsValidValueLength, new XmlField("N", 123456).IsValidValueLength });
		}
	}
}
