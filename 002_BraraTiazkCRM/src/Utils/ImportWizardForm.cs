namespace BraraTia.zkCRM.Utils {
	public class ImportWizardForm : DevExpress.XtraEditors.XtraForm { public string ImportTable; }
}
