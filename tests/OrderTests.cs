/*
 * Drives sales orders end to end and checks what saving them does to stock, stock alerts and
 * customer totals. The first test works through the customer list, the order form and the product
 * form with the Ui helpers, then reads the results with plain queries. The second calls the
 * BizHelper stock and sales updates directly on rows it inserts itself. Every check selects by the
 * ids the test created, so rows left by other tests do not matter.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using BraraTia.zkCRM;
using BraraTia.zkCRM.Customer;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace Tests
{
	public class OrderTests : IClassFixture<DbFixture>
	{
		/// <summary>
		/// Results are compared as ArrayList, so each expected value must have the column's own
		/// type (5.0 as double for amounts, 250m as decimal for money, DateTime for dates) or Equal
		/// fails.
		/// </summary>
		static ArrayList Row(string sql)
		{
			return AppObjects.AccessDB.GetRowValues(sql);
		}

		// The products are made in the order form through 新增产品 (the first refused for want of a name), each then chosen
		// with its sales price; the stock alerts are not on the product form and are added for them.
		[Fact]
		public void SavingAnOrderMovesStockAlertsAndUpdatesTheCustomer()
		{
			int customer = DbFixture.Add("Customer_List", "Name", "Alice");
			ArrayList ids = new ArrayList();
			CustomerListForm list = new CustomerListForm();
			list.Show();
			GridView view = Ui.Get<GridView>(list, "gridView1");
			// The list may hold other customers, so the row with the new id is focused before
			// mnuOrder is clicked.
			for (int i = 0; i < view.RowCount; i++)
				if ((int)view.GetRowCellValue(i, "Id") == customer) view.FocusedRowHandle = i;
			// The handlers answer the modal windows in the order they open: the order form, the
			// first product form, the warning its empty name raises, then the second product form.
			string seen = Ui.Modal(() => Ui.Get<ToolStripMenuItem>(list, "mnuOrder").PerformClick(), f =>
			{
				Ui.Get<DateEdit>(f, "dtOrderDate").DateTime = new DateTime(2024, 3, 5);
				ImageComboBoxEdit product = Ui.Get<ImageComboBoxEdit>(f, "ddlProduct");
				// Each line is amount, description and stock alert threshold: Widget goes from 10
				// to 5, reaching its threshold of 5, while Gadget goes from 10 to 7, staying above
				// its 6.
				foreach (object[] line in new[] { new object[] { 5, "blue", 5.0 }, new object[] { 3, "", 6.0 } })
				{
					Ui.Get<SimpleButton>(f, "btnNewProduct").PerformClick();
					// Once a new product is saved, the combo holds its id, and the later queries
					// use that id.
					ids.Add(product.EditValue);
					DbFixture.Add("Sales_Product_Stock_Alert", "ProductId", product.EditValue, "Amount", line[2]);
					Ui.Get<CalcEdit>(f, "txtAmount").EditValue = line[0];
					Ui.Get<TextEdit>(f, "txtDescription").Text = (string)line[1];
					Ui.Get<SimpleButton>(f, "btnAdd").PerformClick();
				}
				Ui.Get<SimpleButton>(f, "btnOk").PerformClick();
			}, p =>
			{
				Ui.Fill("txtName", "")(p);
				Ui.Fill("txtName", "Widget", "txtSalesPrice", "20", "txtStockPrice", "12", "txtAmount", "10")(p);
			}, Ui.Reply(DialogResult.OK), Ui.Fill("txtName", "Gadget", "txtSalesPrice", "50", "txtStockPrice", "30", "txtAmount", "10"));
			int widget = (int)ids[0], gadget = (int)ids[1];
			// This is read before closing, to show that the list itself took the new totals.
			DataRow shown = ((DataTable)Ui.Get<GridControl>(list, "gridControl1").DataSource).Select("Id=" + customer)[0];
			list.Close();
			Assert.Equal("请输入产品名称\n", seen);
			// stock out: Amount down, SalesAmount up
			Assert.Equal(new ArrayList { 5.0, 5.0 }, Row("Select Amount, SalesAmount From Sales_Product_List Where Id=" + widget));
			Assert.Equal(new ArrayList { 7.0, 3.0 }, Row("Select Amount, SalesAmount From Sales_Product_List Where Id=" + gadget));
			// CurrentAmount is the stock left after this movement: 10 − 5.
			Assert.Equal(new ArrayList { customer, "订单出库", 5.0, new DateTime(2024, 3, 5), "blue", 5.0 },
				Row("Select CustomerId, Type, Amount, StockDate, Description, CurrentAmount From Sales_Product_Stock Where ProductId=" + widget));
			Assert.Equal(1, AppObjects.AccessDB.Count("Sales_Product_Stock", "ProductId=" + gadget + " And CurrentAmount=7"));
			// at the threshold an alert, above it none
			Assert.Equal(1, AppObjects.AccessDB.Count("System_Trigger", "TriggerTable='Sales_Product_Stock_Alert' And RecordId=" + widget));
			Assert.Equal(0, AppObjects.AccessDB.Count("System_Trigger", "RecordId=" + gadget));
			// the customer's totals (sales 250, profit 250 - 5*12 - 3*30) and last order date, also in the list
			Assert.Equal(new ArrayList { 250m, 100m, new DateTime(2024, 3, 5) },
				Row("Select TotalSalesPrice, TotalSalesPrice2, LastOrderDate From Customer_List Where Id=" + customer));
			Assert.Equal(250m, shown["TotalSalesPrice"]);
		}

		// A cancelled order (type 1) puts stock back; a disabled alert never fires; an unknown order moves nothing. An order
		// moved to another customer updates both: the old one, now without orders, back to 0 and no date.
		[Fact]
		public void CancelRestocksAndAMovedOrderUpdatesBothCustomers()
		{
			int a = DbFixture.Add("Customer_List", "Name", "A");
			int b = DbFixture.Add("Customer_List", "Name", "B");
			int p = DbFixture.Add("Sales_Product_List", "Name", "P", "Amount", 10.0);
			// The alert at threshold 9 is disabled, so the later drop to 4 must not raise a
			// trigger.
			DbFixture.Add("Sales_Product_Stock_Alert", "ProductId", p, "Amount", 9.0, "Enabled", false);
			int order = DbFixture.Add("Sales_Order_List", "CustomerId", a, "OrderDate", new DateTime(2024, 3, 5));
			DbFixture.Add("Sales_Order_Product", "OrderId", order, "ProductId", p, "Amount", 6.0, "SalesPrice", 100m, "SalesPrice2", 40m);
			BizHelper.UpdateOrderStock(2, order);
			// No such order exists, so the check below still shows only one movement of 6.
			BizHelper.UpdateOrderStock(2, order + 1);
			Assert.Equal(new ArrayList { 4.0, 6.0 }, Row("Select Amount, SalesAmount From Sales_Product_List Where Id=" + p));
			Assert.Equal(0, AppObjects.AccessDB.Count("System_Trigger", "RecordId=" + p));
			BizHelper.UpdateOrderStock(1, order);
			Assert.Equal(new ArrayList { 10.0, 0.0 }, Row("Select Amount, SalesAmount From Sales_Product_List Where Id=" + p));
			Assert.Equal(new ArrayList { "废单入库", 6.0, 10.0 }, Row("Select Type, Amount, CurrentAmount From Sales_Product_Stock Where ProductId=" + p + " Order By Id Desc"));

			// The totals are the line's stored SalesPrice and SalesPrice2, 100 and 40, not
			// multiplied by the amount 6.
			BizHelper.UpdateCustomerSales(a);
			Assert.Equal(new ArrayList { 100m, 40m, new DateTime(2024, 3, 5) }, Row("Select TotalSalesPrice, TotalSalesPrice2, LastOrderDate From Customer_List Where Id=" + a));
			// Only the table row moves here; the totals of both customers come into line only
			// through UpdateCustomerSales.
			AppObjects.AccessDB.ExecuteNoQuery("Update Sales_Order_List Set CustomerId=" + b + " Where Id=" + order);
			BizHelper.UpdateCustomerSales(b, a);
			Assert.Equal(new ArrayList { 100m, 40m, new DateTime(2024, 3, 5) }, Row("Select TotalSalesPrice, TotalSalesPrice2, LastOrderDate From Customer_List Where Id=" + b));
			Assert.Equal(new ArrayList { 0m, 0m, DBNull.Value }, Row("Select TotalSalesPrice, TotalSalesPrice2, LastOrderDate From Customer_List Where Id=" + a));
		}
	}
}
