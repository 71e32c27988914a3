namespace BraraTia.Controls {
	public class NameForm : DevExpress.XtraEditors.XtraForm { public string Value { get { return ""; } } }
}
