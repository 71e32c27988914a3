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

		static int NewCustomer(string name, string mobile)
		{
			SqlRecord r = new SqlRecord("Customer_List", 0);
			r["Name"] = name;
			r["Mobile"] = mobile;
			Assert.True(r.Save());
			return (int)Db.GetMaxValue("Customer_List", "Id");
		}

		static object[] Row(string sql) { return Db.GetRowValues(sql).ToArray(); }

		// Ids and counts Int32, Currency Decimal, Date/Time DateTime, Yes/No Boolean, Integer Int16, as Jet gives them.
		[Fact]
		public void ValuesComeBackInJetTypes()
		{
			SqlRecord r = new SqlRecord("Customer_List", 0);
			r["Name"] = "甲";
			r["TotalSalesPrice"] = 12.34m;
			r["LastOrderDate"] = new DateTime(2024, 5, 6, 7, 8, 9);
			r.Save();
			int id = (int)Db.GetMaxValue("Customer_List", "Id");
			object[] row = Row("Select Id, TotalSalesPrice, LastOrderDate, CreateDate, Rank, Count(*) From Customer_List Where Id=" + id);
			Assert.Equal(new object[] { id, 12.34m, new DateTime(2024, 5, 6, 7, 8, 9) }, row.Take(3));
			Assert.Equal("Int32,Decimal,DateTime,DateTime,Int32,Int32", string.Join(",", row.Select(v => v.GetType().Name)));
			Assert.IsType<int>(Db.GetValue("Select Count(*) From Customer_Type"));
			Assert.Equal(3, Db.Count("Customer_Type", ""));
			Assert.Equal(1, Db.Count("Customer_Type", "Name='重要客户'"));
			Assert.Equal(2, Db.GetMinValue("Customer_Type", "Id", "Id>1"));
			Assert.Equal("无", Db.GetValue("Select Name From Customer_Type Where Id=99", "无"));
			Assert.Equal("无", Db.GetValue("Select Photo From Customer_List Where Id=" + id, "无"));

			DataTable t = Db.GetDataTable("f", "Select Id, Type, Enabled From System_CustomFields");
			Assert.Equal("Int32,Int16,Boolean", string.Join(",", t.Columns.Cast<DataColumn>().Select(c => c.DataType.Name)));
			var reader = Db.GetDataReader("Select Enabled, Type, Name From System_CustomFields Order By Id");
			Assert.True(reader.Read());
			Assert.Equal(new object[] { false, (short)1, "CustomField1" }, new[] { reader[0], reader[1], reader["Name"] });
			reader.Close();

			// Top inside a subquery.
			t = Db.GetDataTable("t", "Select Name From Customer_Type Where Id In (Select Top 2 Id From Customer_Type Order By Id Desc) Order By Id");
			Assert.Equal("重要客户,合作伙伴", string.Join(",", t.Rows.Cast<DataRow>().Select(x => x[0])));
		}

		[Fact]
		public void SqlRecordLoadsLazilyAndSavesChangedFieldsOnly()
		{
			int id = NewCustomer("乙", "1"), other = NewCustomer("丁", "9");
			// Nothing is read until a value is asked for.
			SqlRecord a = new SqlRecord("Customer_List", id);
			Db.ExecuteNoQuery("Update Customer_List Set Mobile='2' Where Id=" + id);
			Assert.Equal("2", a["Mobile"]);
			// Only Name is written back, so a change made meanwhile to Mobile stays.
			a["Name"] = "丙";
			Db.ExecuteNoQuery("Update Customer_List Set Mobile='3' Where Id=" + id);
			Assert.True(a.Save());
			Assert.Equal(new object[] { "丙", "3" }, Row("Select Name, Mobile From Customer_List Where Id=" + id));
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

			a.Delete();
			Assert.Equal(0, Db.Count("Customer_List", "Id=" + id));
			Assert.Equal(1, Db.Count("Customer_List", "Id=" + other));
		}
	}
}
