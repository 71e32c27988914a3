/*
 * Seeds a shared sales fixture and checks the VIP analysis form against totals worked out by hand.
 * SalesData writes four customers, three products and six orders, then has BizHelper update stock
 * and each customer's sales. That gives Alpha 1200, Beta 150, Gamma 420 and Delta nothing, 1770 in
 * all. The tests switch between key and long-tail views, sales and profit, grouping attributes,
 * years, and customers versus products, reading the grid, status bar and chart after each click. A
 * separate fixture covers one customer with no orders and then with one order.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BraraTia.zkCRM;
using BraraTia.zkCRM.Customer;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using Xunit;

namespace Tests
{
	// Customers, products and orders saved as CustomerInfoForm, the product import and SalesOrderInfoForm save them.
	public class SalesData : DbFixture
	{
		public SalesData()
		{
			// Custom field record 1 gets caption 等级 and the choices 金牌 and 银牌; Alpha and Beta
			// store these in CustomField1, and the chart later groups by them.
			new SqlRecord("System_CustomFields", 1) { ["Caption"] = "等级", ["Type"] = (short)2, ["Arg"] = "金牌,银牌", ["Enabled"] = true }.Save();
			int a = Add("Customer_List", "Name", "Alpha", "Type", 2, "OriginType", 1, "AreaType", 1, "Rank", 5, "CustomField1", "金牌", "CreateDate", new DateTime(2023, 3, 1));
			int b = Add("Customer_List", "Name", "Beta", "Type", 1, "OriginType", 2, "AreaType", 2, "Rank", 2, "CustomField1", "银牌", "CreateDate", new DateTime(2024, 2, 10));
			int c = Add("Customer_List", "Name", "Gamma", "Type", 3, "OriginType", 3, "AreaType", 1, "Rank", 8, "CreateDate", new DateTime(2024, 5, 20));
			Add("Customer_List", "Name", "Delta", "Type", 1, "OriginType", 1, "AreaType", 2, "Rank", 0, "CreateDate", new DateTime(2024, 5, 21));
			int p1 = Add("Sales_Product_List", "Name", "P1", "Type", 1, "SalesPrice", 100m, "StockPrice", 60m);
			int p2 = Add("Sales_Product_List", "Name", "P2", "Type", 1, "SalesPrice", 50m, "StockPrice", 20m);
			int p3 = Add("Sales_Product_List", "Name", "P3", "Type", 1, "SalesPrice", 10m, "StockPrice", 4m);
			Order(a, new DateTime(2024, 5, 1), p1, 10, 100, 60);
			Order(a, new DateTime(2023, 3, 10), p2, 4, 50, 20);
			Order(b, new DateTime(2024, 6, 2), p2, 2, 50, 20);
			Order(b, new DateTime(2023, 12, 20), p3, 5, 10, 4);
			Order(c, new DateTime(2024, 6, 3), p1, 3, 100, 60);
			Order(c, new DateTime(2024, 5, 6), p3, 12, 10, 4);
		}

		// amount × product at price (cost a unit) on date; stock and the customer's totals updated.
		public static void Order(int customer, DateTime date, int product, decimal amount, decimal price, decimal cost)
		{
			// For Alpha's P1 order, sales are 10 × 100 = 1000 and profit is 1000 − 10 × 60 = 400;
			// the line's Cost is stored as sales minus profit, 600.
			decimal sales = amount * price, profit = sales - amount * cost;
			int order = Add("Sales_Order_List", "CustomerId", customer, "OrderDate", date, "SalesPrice", sales, "SalesPrice2", profit);
			Add("Sales_Order_Product", "OrderId", order, "ProductId", product, "Amount", amount, "SalesPrice", sales, "Cost", sales - profit, "SalesPrice2", profit);
			BizHelper.UpdateOrderStock(2, order);
			BizHelper.UpdateCustomerSales(customer);
		}

		public static string Rows(BaseView v, string field)
		{
			// Joins every row's cell in view order with commas; a view with no rows gives an empty
			// string.
			return string.Join(",", Enumerable.Range(0, v.RowCount).Select(i => v.GetRowCellValue(i, field)));
		}

		public static string Points(ChartControl chart, int series = 0)
		{
			return string.Join(",", chart.Series[series].Points.Select(p => p.Argument + "=" + p.Values[0]));
		}
	}

	public class CustomerVipTests : IClassFixture<SalesData>
	{
		static void Click(Form f, string item) { Ui.Get<BarItem>(f, item).PerformClick(); }

		static BarItem Sub(Form f, string sub, int i) { return Ui.Get<BarSubItem>(f, sub).ItemLinks[i].Item; }

		[Fact]
		public void TopCustomersOpenChartOptionsAndPrint()
		{
			using (CustomerVipForm form = new CustomerVipForm())
			{
				form.Show();
				BaseView grid = Ui.Get<BaseView>(form, "gridView1");
				ChartControl chart = Ui.Get<ChartControl>(form, "chartControl1");
				// Only Alpha is in the key view, with 1200 of the 1770 sold; the status bar shows
				// that share as a percentage along with the years covered.
				Assert.Equal("Alpha:1200", SalesData.Rows(grid, "Name") + ":" + SalesData.Rows(grid, "Money"));
				Assert.Contains("2023年、2024年", Ui.Get<BarItem>(form, "lblStatus").Caption);
				Assert.Contains((1200m / 1770m).ToString("p"), Ui.Get<BarItem>(form, "lblStatus").Caption);
				// The chart sums the shown rows by customer type, so only Alpha's type, 重要客户, has
				// a value.
				Assert.Equal("普通客户=0,重要客户=1200,合作伙伴=0", SalesData.Points(chart));

				Assert.Equal("Alpha", Ui.Opened(() => Ui.Call(form, "gridView1_DoubleClick", grid, EventArgs.Empty), f => Ui.Get<TextEdit>(f, "txtName").Text));

				Ui.Modal(() => Click(form, "btnChartOption"), f =>
				{
					Ui.Get<ListBox>(f, "lstChartTypes").SelectedIndex = 4;
					Ui.Get<CheckEdit>(f, "chkAsPercent").Checked = true;
					Ui.Get<CheckEdit>(f, "chkShowTitle").Checked = false;
					Ui.Get<SimpleButton>(f, "btnOk").PerformClick();
				});
				Assert.IsType<PieSeriesView>(chart.Series[0].View);
				Assert.Empty(chart.Titles);
				Assert.Equal("普通客户=0,重要客户=1200,合作伙伴=0", SalesData.Points(chart));

				Assert.Equal("PrintPreviewDialog", Ui.Opened(() => Click(form, "btnPrint")));
			}
		}

		[Fact]
		public void LongTailProfitYearsAttributesAndProducts()
		{
			using (CustomerVipForm form = new CustomerVipForm())
			{
				form.Show();
				BaseView grid = Ui.Get<BaseView>(form, "gridView1");
				ChartControl chart = Ui.Get<ChartControl>(form, "chartControl1");
				Click(form, "chkPoint2");
				// The long tail holds Beta with 2 × 50 + 5 × 10 = 150 and Gamma with 3 × 100 + 12
				// × 10 = 420.
				Assert.Equal("Beta,Gamma", SalesData.Rows(grid, "Name"));
				Assert.Equal("150,420", SalesData.Rows(grid, "Money"));
				Assert.Equal("普通客户=150,重要客户=0,合作伙伴=420", SalesData.Points(chart));
				Click(form, "chkData2");
				// On profit, Beta has 2 × 30 + 5 × 6 = 90 and Gamma has 3 × 40 + 12 × 6 = 192.
				Assert.Equal("90,192", SalesData.Rows(grid, "Money"));
				Sub(form, "bsCountItems", 3).PerformClick();
				// Count items are single choice. Item 3 regroups the tail by origin and unchecks
				// item 2; item 5 groups by the custom field, where Gamma has no value and adds to
				// neither bar.
				Assert.Equal("网络=0,朋友介绍=90,电话咨询=192", SalesData.Points(chart));
				Assert.False(((BarCheckItem)Sub(form, "bsCountItems", 2)).Checked);
				Sub(form, "bsCountItems", 5).PerformClick();
				Assert.Equal("金牌=0,银牌=90", SalesData.Points(chart));

				// 2023 off: the grid, the status bar and the chart all count 2024 alone.
				Sub(form, "bsYear", 0).PerformClick();
				Click(form, "chkPoint1");
				Click(form, "chkData1");
				// In 2024 alone, Alpha has only the 1000 P1 order.
				Assert.Equal("1000", SalesData.Rows(grid, "Money"));
				Assert.Contains("2024年，", Ui.Get<BarItem>(form, "lblStatus").Caption);
				Assert.Equal("金牌=1000,银牌=0", SalesData.Points(chart));

				Click(form, "chkObject2");
				// By product in 2024, P1 sells 10 × 100 to Alpha plus 3 × 100 to Gamma, 1300 in
				// all, and is the only key product.
				Assert.Equal("P1:1300", SalesData.Rows(grid, "Name") + ":" + SalesData.Rows(grid, "Money"));
				Assert.Equal("P1=1300", SalesData.Points(chart));
				Click(form, "chkPoint2");
				Assert.Equal("P2,P3", SalesData.Rows(grid, "Name"));
				// When the view shows products, the double-click handler opens the product form
				// for the focused row, here the first one, P2.
				Assert.Equal("SalesProductInfoForm:P2", Ui.Opened(() => Ui.Call(form, "gridView1_DoubleClick", grid, EventArgs.Empty),
					f => f.GetType().Name + ":" + Ui.Get<TextEdit>(f, "txtName").Text));
			}
		}
	}

	// One customer with orders: 20% of one rounds to none, so the key view is empty and the long tail holds it;
	// no customer with orders at all gives empty views, not an error.
	public class CustomerVipFewTests : IClassFixture<DbFixture>
	{
		[Fact]
		public void TwentyPercentOfOneCustomerIsNone()
		{
			// The loop runs the same checks twice on fresh forms, first before and then after
			// Solo's single order of 10.
			int a = DbFixture.Add("Customer_List", "Name", "Solo", "Type", 1);
			int p = DbFixture.Add("Sales_Product_List", "Name", "P", "SalesPrice", 10m);
			for (int n = 0; n <= 1; n++)
			{
				if (n > 0) SalesData.Order(a, new DateTime(2024, 1, 1), p, 1, 10, 0);
				using (CustomerVipForm form = new CustomerVipForm())
				{
					form.Show();
					BaseView grid = Ui.Get<BaseView>(form, "gridView1");
					Assert.Equal(0, grid.RowCount);
					// Both times the key view is empty with a 0% share and every type in the chart
					// reads 0; only the tail changes, gaining Solo once an order exists.
					Assert.Contains("0%", Ui.Get<BarItem>(form, "lblStatus").Caption);
					Assert.Equal("普通客户=0,重要客户=0,合作伙伴=0", SalesData.Points(Ui.Get<ChartControl>(form, "chartControl1")));
					Ui.Get<BarItem>(form, "chkPoint2").PerformClick();
					Assert.Equal(n == 0 ? "" : "Solo", SalesData.Rows(grid, "Name"));
				}
			}
		}
	}
}
