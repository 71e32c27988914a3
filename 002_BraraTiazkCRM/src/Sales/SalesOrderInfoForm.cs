namespace BraraTia.zkCRM.Sales {
	public class SalesOrderInfoForm : DevExpress.XtraEditors.XtraForm { public int Id; public int CustomerId; }
}
