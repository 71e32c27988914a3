namespace BraraTia.zkCRM.Customer {
	public class CustomerInfoForm : DevExpress.XtraEditors.XtraForm { public int Id; public int CloneId; }
}
