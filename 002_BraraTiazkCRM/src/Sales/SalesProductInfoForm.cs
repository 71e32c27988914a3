namespace BraraTia.zkCRM.Sales {
	public class SalesProductInfoForm : DevExpress.XtraEditors.XtraForm { public int Id; }
}
