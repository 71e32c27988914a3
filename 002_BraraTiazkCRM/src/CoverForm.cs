namespace BraraTia.zkCRM {
	public class CoverForm : DevExpress.XtraEditors.XtraForm {
		public DevExpress.XtraEditors.ProgressBarControl prgProgress;
	}
}
