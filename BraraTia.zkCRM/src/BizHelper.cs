/*
 * Keeps the CRM's stock, customer totals and saved grid layouts in step through direct SQL against
 * the Access database held by AppObjects. Reversing or shipping an order changes each product's
 * stock, appends a stock-movement row, and then calls DoProductStockTrigger to raise a low-stock
 * trigger. Customer sales totals are recomputed from the order views rather than adjusted by a
 * delta. The layout methods keep the System_GridLayout table and a bar submenu of check items in
 * sync, with at most one layout per type left marked Selected.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraScheduler;
using BraraTia.Utils;

namespace BraraTia.zkCRM
{
    /// <summary>
    /// Holds only static methods, so it needs no instance.
    /// </summary>
    public sealed class BizHelper
    {
        // 更新订单库存:订单产品出库或(订单废单后)入库. type:1入库,2出库
        public static void UpdateOrderStock(int type, int orderId)
        {
            // The method returns quietly if the order row is missing, so nothing is written for an
            // unknown order.
            ArrayList alOrder = AppObjects.AccessDB.GetRowValues("Select CustomerId, OrderDate From Sales_Order_List Where Id=" + orderId);
            if (alOrder == null)
                return;

            int customerId = (int)alOrder[0];
            DateTime orderDate =(DateTime)alOrder[1];
            DataTable dtOrderProduct = AppObjects.AccessDB.GetDataTable("Sales_Order_Product", "Select * From Sales_Order_Product Where OrderId=" + orderId);
            for (int i = 0; i < dtOrderProduct.Rows.Count; i++)
            {
                decimal orderAmount = Convert.ToDecimal(dtOrderProduct.Rows[i]["Amount"]);
                int productId = (int)dtOrderProduct.Rows[i]["ProductId"];

                string sql = "Update Sales_Product_List Set Amount=Amount{0}{2},SalesAmount=SalesAmount{1}{2} Where Id={3}";
                // Type 1 adds the quantity back to Amount and takes it off SalesAmount. Any other
                // type does the reverse. For example, type 1 with quantity 5 on product 7 gives
                // "Amount=Amount+5,SalesAmount=SalesAmount-5 Where Id=7".
                sql = String.Format(sql, type == 1 ? "+" : "-", type == 1 ? "-" : "+", orderAmount, productId);
                AppObjects.AccessDB.ExecuteNoQuery(sql);

                // 添加产品出入库记录
                decimal currentAmount = Convert.ToDecimal(AppObjects.AccessDB.GetValue("Select Amount From Sales_Product_List Where Id=" + productId, 0));
                SqlRecord sr = new SqlRecord("Sales_Product_Stock", 0);
                sr["ProductId"] = productId;
                sr["CustomerId"] = customerId;
                sr["Type"] = type == 1 ? "废单入库" : "订单出库";
                sr["Amount"] = orderAmount;
                sr["StockDate"] = orderDate;
                sr["Description"] = dtOrderProduct.Rows[i]["Description"].ToString();
                sr["CurrentAmount"] = currentAmount;
                sr.Save();

                // 处理产品库存状态
                DoProductStockTrigger(productId, currentAmount);
            }
        }

        // 更新客户的订单统计
        public static void UpdateCustomerSales(params int[] Ids)
        {
            // 更新第一个客户
            string sql = "Select Sum({0}) From Sales_Order_Product_View Where CustomerId={1}";
            string sql2 = "Update Customer_List Set TotalSalesPrice={0},TotalSalesPrice2={1},LastOrderDate={2} Where Id={3}";

            decimal salesPrice = Convert.ToDecimal(AppObjects.AccessDB.GetValue(String.Format(sql, "SalesPrice", Ids[0]), 0));
            decimal salesPrice2 = Convert.ToDecimal(AppObjects.AccessDB.GetValue(String.Format(sql, "SalesPrice2", Ids[0]), 0));
            // DateTime.MinValue stands for a customer with no orders, and the Update then writes
            // null into LastOrderDate instead of a date.
            DateTime lastDate = Convert.ToDateTime(AppObjects.AccessDB.GetValue("Select Top 1 OrderDate From Sales_Order_List Where CustomerId=" + Ids[0] + " Order By OrderDate Desc", DateTime.MinValue));
            string updateSql = String.Format(sql2, salesPrice, salesPrice2, lastDate == DateTime.MinValue ? "null" : SqlHelper.SqlStr(lastDate.ToString()), Ids[0]);
            AppObjects.AccessDB.ExecuteNoQuery(updateSql);

            // 更新第二个客户
            if (Ids.Length >= 2 && Ids[0] != Ids[1])
            {
                salesPrice = Convert.ToDecimal(AppObjects.AccessDB.GetValue(String.Format(sql, "SalesPrice", Ids[1]), 0));
                salesPrice2 = Convert.ToDecimal(AppObjects.AccessDB.GetValue(String.Format(sql, "SalesPrice2", Ids[1]), 0));
                lastDate = Convert.ToDateTime(AppObjects.AccessDB.GetValue("Select Top 1 OrderDate From Sales_Order_List Where CustomerId=" + Ids[1] + " Order By OrderDate Desc", DateTime.MinValue));
                updateSql = String.Format(sql2, salesPrice, salesPrice2, lastDate == DateTime.MinValue ? "null" : SqlHelper.SqlStr(lastDate.ToString()), Ids[1]);
                AppObjects.AccessDB.ExecuteNoQuery(updateSql);
            }
        }

        /// <summary>
        /// An enabled alert matches when its Amount is at or above the current stock. A threshold
        /// of 10 with 8 in stock writes one System_Trigger row pointing at that alert and this
        /// product.
        /// </summary>
        public static void DoProductStockTrigger(int productId, decimal currentAmount)
        {
            string sql = "Select Id From Sales_Product_Stock_Alert Where Enabled=True And ProductId={0} And Amount>={1}";
            sql = String.Format(sql, productId, currentAmount);
            // A return of 0, the GetValue default, means no alert matched.
            int triggerId = (int)AppObjects.AccessDB.GetValue(sql, 0);
            if (triggerId != 0)
            {
                SqlRecord sr = new SqlRecord("System_Trigger", 0);
                sr["TriggerTable"] = "Sales_Product_Stock_Alert";
                sr["TriggerId"] = triggerId;
                sr["RecordId"] = productId;
                sr.Save();
            }
        }

        public static string LoadLayout(int layoutType, BarSubItem bsLayoutItems, ItemClickEventHandler clickEvent)
        {
            string curLayoutFile = "";
            // Rows come newest first, so the submenu lists the most recently saved layout at the
            // top.
            OleDbDataReader dr = AppObjects.AccessDB.GetDataReader("Select * From System_GridLayout Where Type=" + layoutType + " Order By CreateDate Desc");
            while (dr.Read())
            {
                BarCheckItem item = new BarCheckItem(); ;

                item.Caption = dr["Name"].ToString();
                // Tag holds the full file path, and SaveLayout later compares against this exact
                // path.
                item.Tag = FileHelper.CurrentProcessDirectory + "Data\\" + dr["LayoutFile"].ToString();
                if ((bool)dr["Selected"])
                {
                    item.Checked = true;
                    // If several rows are Selected, the one read last overwrites the earlier ones.
                    // The method returns "" when no row is selected.
                    curLayoutFile = item.Tag.ToString();
                }
                item.ItemClick += clickEvent;

                bsLayoutItems.AddItem(item);
            }
            // The reader is closed only after the loop finishes.
            dr.Close();
            return curLayoutFile;
        }

        public static string SaveLayout(int layoutType, string name, BarSubItem bsLayoutItems, ItemClickEventHandler clickEvent)
        {
            string sql = "Select Id,Name,LayoutFile From System_GridLayout Where Type={0} And Name={1}";
            sql = String.Format(sql, layoutType, SqlHelper.SqlStr(name));

            // The prefix is picked by layoutType, so types 1 to 4 give a named prefix, type 0
            // gives a bare "_", and higher types throw. For example, type 2 with the name "A"
            // gives "Sales_A.xml".
            string[] filePrefix = new string[] { "", "Customer", "Sales", "Product", "Sales_Report" };
            ArrayList al = AppObjects.AccessDB.GetRowValues(sql);
            string layoutFile = "";
            if (al == null)
            {
                // Clearing Selected for the whole type first leaves only the saved layout marked.
                AppObjects.AccessDB.ExecuteNoQuery("Update System_GridLayout Set Selected=False Where Type=" + layoutType);
                SqlRecord sr = new SqlRecord("System_GridLayout", 0);
                sr["Type"] = layoutType;
                sr["Name"] = name;
                layoutFile = filePrefix[layoutType] + "_" + name + ".xml";
                sr["LayoutFile"] = layoutFile;
                sr["Selected"] = true;
                sr.Save();

                for (int i = 0; i < bsLayoutItems.ItemLinks.Count; i++)
                    ((BarCheckItem)(bsLayoutItems.ItemLinks[i].Item)).Checked = false;
              
                BarCheckItem item = new BarCheckItem();
                item.Caption = name;
                
                item.Tag = FileHelper.CurrentProcessDirectory + "Data\\" + layoutFile;
                item.Checked = true;
                item.ItemClick += clickEvent;
                bsLayoutItems.AddItem(item);
            }
            else
            {
                AppObjects.AccessDB.ExecuteNoQuery("Update System_GridLayout Set Selected=False Where Type=" + layoutType);

                // The record is built with the matching row's Id instead of 0, and its stored
                // LayoutFile name is reused.
                SqlRecord sr = new SqlRecord("System_GridLayout", (int)al[0]);                
                layoutFile = al[2].ToString();
                // Refreshing CreateDate moves this layout to the top of LoadLayout's newest-first
                // list.
                sr["CreateDate"] = DateTime.Now;
                sr["Selected"] = true;
                sr.Save();
                
                for (int i = 0; i < bsLayoutItems.ItemLinks.Count; i++)
                {
                    BarCheckItem item = (BarCheckItem)bsLayoutItems.ItemLinks[i].Item;
                    if (item.Tag.ToString() == FileHelper.CurrentProcessDirectory + "Data\\" + layoutFile)
                        item.Checked = true;
                    else
                        item.Checked = false;
                }
            }

            // Both branches return the full path. Writing the layout XML to that path is left to
            // the caller.
            return FileHelper.CurrentProcessDirectory + "Data\\" + layoutFile;
        }

    }
}
