namespace BraraTia.zkCRM {
	public class LockForm : DevExpress.XtraEditors.XtraForm { }
}
