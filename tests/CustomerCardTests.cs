/*
 * Drives the customer card form through its bar items against the customers and orders that
 * SalesData seeds, and checks the card view's rows after each click. The first test steps through
 * the cards, then stacks single-choice filters and lifts them again in reverse. The second adds,
 * edits and deletes a customer, saves the layout, and checks that a second form instance comes up
 * with that layout.
 */
using System.IO;
using System.Windows.Forms;
using BraraTia.zkCRM;
using BraraTia.zkCRM.Customer;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Xunit;

namespace Tests
{
	public class CustomerCardTests : IClassFixture<SalesData>
	{
		static BarItem Item(Form f, string name) { return Ui.Get<BarItem>(f, name); }

		/// <summary>
		/// Returns the entry at a menu position, so reordering a sub-menu changes which filter a
		/// test applies.
		/// </summary>
		static BarCheckItem Sub(Form f, string sub, int i) { return (BarCheckItem)Ui.Get<BarSubItem>(f, sub).ItemLinks[i].Item; }

		[Fact]
		public void BrowseAndFilterByTypeOriginAreaRankAndOrders()
		{
			using (CustomerCardForm form = new CustomerCardForm())
			{
				form.Show();
				BaseView cards = Ui.Get<BaseView>(form, "layoutView1");
				Assert.Equal("Alpha,Beta,Gamma,Delta", SalesData.Rows(cards, "Name"));
				Assert.False(Item(form, "btnBack").Enabled);
				// Focus starts on Alpha, so three steps reach Delta, the last card, where Next
				// turns off; one step back turns it on again.
				for (int i = 0; i < 3; i++) Item(form, "btnNext").PerformClick();
				Assert.Equal("Delta", cards.GetFocusedRowCellValue("Name"));
				Assert.False(Item(form, "btnNext").Enabled);
				Item(form, "btnBack").PerformClick();
				Assert.Equal("Gamma", cards.GetFocusedRowCellValue("Name"));
				Assert.True(Item(form, "btnNext").Enabled);

				// Each sub-menu is a single choice; clicking the checked item again drops its filter.
				Sub(form, "bsType", 0).PerformClick();
				// Index 0 keeps the two customers seeded with Type 1, Beta and Delta; index 1 then
				// swaps in Alpha, the only Type 2.
				Assert.Equal("Beta,Delta", SalesData.Rows(cards, "Name"));
				Sub(form, "bsType", 1).PerformClick();
				Assert.False(Sub(form, "bsType", 0).Checked);
				Assert.Equal("Alpha", SalesData.Rows(cards, "Name"));
				Sub(form, "bsType", 1).PerformClick();
				Sub(form, "bsOriginType", 0).PerformClick();
				// Filters from different menus combine: origin index 0 keeps Alpha and Delta, then
				// area index 1 leaves Delta, the one of them with AreaType 2.
				Assert.Equal("Alpha,Delta", SalesData.Rows(cards, "Name"));
				Sub(form, "bsAreaType", 1).PerformClick();
				Assert.Equal("Delta", SalesData.Rows(cards, "Name"));
				Sub(form, "bsRank", 5).PerformClick();
				Assert.Equal("", SalesData.Rows(cards, "Name"));
				Assert.False(Item(form, "btnEdit").Enabled || Item(form, "btnDelete").Enabled);
				Sub(form, "bsRank", 0).PerformClick();
				Assert.False(Sub(form, "bsRank", 5).Checked);
				Assert.Equal("Delta", SalesData.Rows(cards, "Name"));
				Sub(form, "bsRank", 0).PerformClick();
				Sub(form, "bsAreaType", 1).PerformClick();
				Sub(form, "bsOriginType", 0).PerformClick();
				Assert.Equal(4, cards.RowCount);

				// chkFlag2 keeps the three customers SalesData gave orders, and chkFlag3 keeps
				// just Delta, who has none; checking one flag unchecks the other.
				Item(form, "chkFlag2").PerformClick();
				Assert.Equal("Alpha,Beta,Gamma", SalesData.Rows(cards, "Name"));
				Item(form, "chkFlag3").PerformClick();
				Assert.False(((BarCheckItem)Item(form, "chkFlag2")).Checked);
				Assert.Equal("Delta", SalesData.Rows(cards, "Name"));
				Item(form, "chkFlag1").PerformClick();
				Assert.Equal(4, cards.RowCount);
			}
		}

		[Fact]
		public void AddEditDeleteSaveLayoutAndPrint()
		{
			string layout = BraraTia.Utils.FileHelper.CurrentProcessDirectory + "Data/CustomerCardLayout.xml";
			try
			{
				using (CustomerCardForm form = new CustomerCardForm())
				{
					form.Show();
					BaseView cards = Ui.Get<BaseView>(form, "layoutView1");
					Ui.Modal(() => Item(form, "btnAdd").PerformClick(), Ui.Fill("txtName", "Echo"));
					Assert.Equal("Alpha,Beta,Gamma,Delta,Echo", SalesData.Rows(cards, "Name"));
					Assert.Equal("Echo", cards.GetFocusedRowCellValue("Name"));
					Ui.Modal(() => Item(form, "btnEdit").PerformClick(), Ui.Fill("txtMobile", "13900000005"));
					Assert.Equal("13900000005", cards.GetFocusedRowCellValue("Mobile"));

					// Answering No keeps Echo: the prompt text names the customer and the view
					// still has five rows.
					Assert.Equal("您确定要删除该客户吗？客户名称：Echo\n", Ui.Modal(() => Item(form, "btnDelete").PerformClick(), Ui.Reply(DialogResult.No)));
					Assert.Equal(5, cards.RowCount);
					Ui.Modal(() => Item(form, "btnDelete").PerformClick(), Ui.Reply(DialogResult.Yes));
					Assert.Equal("Alpha,Beta,Gamma,Delta", SalesData.Rows(cards, "Name"));
					Assert.Equal(0, AppObjects.AccessDB.GetValue("Select Count(*) From Customer_List Where Name='Echo'", 0));

					Ui.Get<GridColumn>(form, "colMail").Visible = false;
					Item(form, "btnSaveLayout").PerformClick();

					Assert.Equal("PrintPreviewDialog", Ui.Opened(() => Item(form, "btnPrint").PerformClick()));
				}
				using (CustomerCardForm form = new CustomerCardForm())
				{
					form.Show();
					// The second instance reads the saved layout, so colMail stays hidden while
					// the untouched colMobile is still shown.
					Assert.False(Ui.Get<GridColumn>(form, "colMail").Visible);
					Assert.True(Ui.Get<GridColumn>(form, "colMobile").Visible);
				}
			}
			finally
			{
				// Removing the saved layout lets the other forms in this fixture start from the
				// default columns.
				File.Delete(layout);
			}
		}
	}
}
