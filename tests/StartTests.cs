using System.Windows.Forms;
using BraraTia.zkCRM;
using DevExpress.XtraEditors;
using Xunit;

namespace Tests
{
	public class StartTests : IClassFixture<DbFixture>
	{
		[Fact]
		public void LockFormAcceptsOnlyThePassword()
		{
			AppSettings.SetValue("Password", "abc");
			LockForm form = new LockForm();
			DialogResult result = DialogResult.None;
			string seen = Ui.Modal(() => result = form.ShowDialog(), f =>
			{
				Ui.Get<TextEdit>(f, "txtPassword").Text = "wrong";
				Ui.Get<SimpleButton>(f, "btnOk").PerformClick();
				Ui.Get<TextEdit>(f, "txtPassword").Text = "abc";
				Ui.Get<SimpleButton>(f, "btnOk").PerformClick();
			}, Ui.Reply(DialogResult.OK));
			Assert.Equal("密码错误\n", seen);
			Assert.Equal(DialogResult.OK, result);
		}
	}
}
