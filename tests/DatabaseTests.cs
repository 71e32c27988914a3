using System;
using System.Data;
using System.Linq;
using BraraTia.zkCRM;
using Xunit;

namespace Tests
{
	public class DatabaseTests : IClassFixture<DbFixture>
	{
		static MSAccessEntry Db { get { return AppObjects.AccessDB; } }

		[Fact]
		public void SqlRecordLoadsLazilyAndSavesChangedFieldsOnly()
		{
			int id = DbFixture.Add("Customer_List", "Name", "乙", "Mobile", "1"), other = DbFixture.Add("Customer_List", "Name", "丁", "Mobile", "9");
			// Nothing is read until a value is asked for.
			SqlRecord a = new SqlRecord("Customer_List", id);
			Db.ExecuteNoQuery("Update Customer_List Set Mobile='2' Where Id=" + id);
			Assert.Equal("2", a["Mobile"]);
			// Only Name is written back, so a change made meanwhile to Mobile stays.
			a["Name"] = "丙";
			Db.ExecuteNoQuery("Update Customer_List Set Mobile='3' Where Id=" + id);
			Assert.True(a.Save());
			Assert.Equal(new object[] { "丙", "3" }, Db.GetRowValues("Select Name, Mobile From Customer_List Where Id=" + id).ToArray());
			// Without changes Save tells whether the record exists.
			Assert.True(a.Save());
			Assert.False(new SqlRecord("Customer_List", 0).Save());
			Assert.Null(new SqlRecord("Customer_List", 999)["Name"]);

			// A value set before loading survives the load; ChangeId drops it.
			SqlRecord b = new SqlRecord("Customer_List", id);
			b["Mobile"] = "4";
			Assert.Equal(new object[] { "丙", "4" }, new[] { b["Name"], b["Mobile"] });
			b.ChangeId(other);
			Assert.Equal(new object[] { "丁", "9" }, new[] { b["Name"], b["Mobile"] });
			Assert.True(b.Save());
			Assert.Equal("3", Db.GetValue("Select Mobile From Customer_List Where Id=" + id));

			// FetchRow fills the columns of the same name only, and leaves the row out of its table.
			DataTable t = new DataTable();
			t.Columns.Add("Name");
			t.Columns.Add("Other");
			DataRow row = t.NewRow();
			b.FetchRow(row, "Select Name, Mobile From Customer_List Where Id=" + id);
			Assert.Equal(new object[] { "丙", DBNull.Value, 0 }, new[] { row["Name"], row["Other"], t.Rows.Count });

			// A database error makes Save return false.
			b["NoSuchColumn"] = 1;
			Assert.False(b.Save());
			SqlRecord memo = new SqlRecord("Customer_MemoDay", 0);
			memo["Name"] = "无客户";
			Assert.False(memo.Save());
		}
	}
}
