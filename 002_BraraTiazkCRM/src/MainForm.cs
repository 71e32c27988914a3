namespace BraraTia.zkCRM {
	public class MainForm : DevExpress.XtraEditors.XtraForm {
		public FormStatus formStatus = FormStatus.Waiting;
		public void ShowCustomerScheduler(int customerId) { }
	}
}
