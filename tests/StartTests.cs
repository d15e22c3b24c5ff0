/*
 * On a first start with no data files, checks that the Create Password dialog comes first, that
 * the main window then shows its four tabs in this order, and that password.xml is written to the
 * data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using usb_cubby;

namespace tests
{
	public class StartTests : UiTest
	{
		[Fact]
		public void FirstStartCreatesPasswordThenShowsTheFourTabs()
		{
			Ui.FreshStart();
			cubby main = Ui.Start(Ui.Fill("alice", "secret1", "secret1"));
			Assert.Equal("Create Password", Ui.Shown[0]);
			Assert.Equal(new[] { "Login Info", "Phones, e-mails, Addresses", "Settings", "Remote Control" },
				Ui.Get<TabControl>(main, "tabControlFunctions").TabPages.Cast<TabPage>().Select(p => p.Text));
			Assert.True(File.Exists(Path.Combine(Ui.DataFolder, "password.xml")));
		}
	}
}
