/*
 * UI tests of the Login Info tab: listing, editing by double-click, deleting after a Yes or No
 * answer, encrypted saving and reloading after login, website filtering, copying the user name or
 * password, and column sorting.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;
using usb_cubby;

namespace tests
{
	public class LoginInfoTests : UiTest
	{
		private static readonly string[] Mail = { "mail.example.org", "alice", "pw1" };
		/// <summary>
		/// Bank's empty user name lets the copy test check that the user-name menu item is
		/// disabled.
		/// </summary>
		private static readonly string[] Bank = { "Bank.example.com", "", "pw2" };

		[Fact]
		public void AddedSitesAreListed()
		{
			cubby main = Ui.NewUser(0, Mail, Bank);
			ListView list = Ui.Get<ListView>(main, "listViewLoginInfo");
			Assert.Equal(new[] { "mail.example.org", "Bank.example.com" }, Ui.Texts(list, 0));
			// Column 2 shows the passwords as plain text.
			Assert.Equal(new[] { "pw1", "pw2" }, Ui.Texts(list, 2));
		}

		[Fact]
		public void DoubleClickEditsTheSite()
		{
			cubby main = Ui.NewUser(0, Mail, Bank);
			ListView list = Ui.Get<ListView>(main, "listViewLoginInfo");
			list.Items[1].Selected = true;
			Ui.Answer(Ui.Fill("Bank.example.com", "bob", "new"));
			Ui.Raise(list, "OnDoubleClick", EventArgs.Empty);
			Assert.Equal("Edit/View site item", Ui.Shown[0]);
			Assert.Equal(new[] { "pw1", "new" }, Ui.Texts(list, 2));
			// The edit writes into the same list item, so siteItemList reflects it directly.
			Assert.Equal("bob", main.siteItemList[1].UserName);
		}

		[Fact]
		public void DeleteAsksAndNeedsASelection()
		{
			cubby main = Ui.NewUser(0, Mail, Bank);
			ListView list = Ui.Get<ListView>(main, "listViewLoginInfo");
			Button delete = Ui.Get<Button>(main, "buttonDelete");
			Ui.Answer(Ui.Press(DialogResult.OK));
			delete.PerformClick();
			list.Items[0].Selected = true;
			Ui.Answer(Ui.Press(DialogResult.No));
			delete.PerformClick();
			// No leaves both rows; the question appears twice in the asserted messages, once for
			// each answer.
			Assert.Equal(2, list.Items.Count);
			Ui.Answer(Ui.Press(DialogResult.Yes));
			delete.PerformClick();
			Assert.Equal(new[] { "No item selected", "Are you sure to delete item \"mail.example.org\"", "Are you sure to delete item \"mail.example.org\"" }, Ui.Shown);
			Assert.Equal(new[] { "Bank.example.com" }, Ui.Texts(list, 0));
		}

		[Fact]
		public void SitesAreSavedEncryptedAndComeBackAfterLogin()
		{
			Ui.Close(Ui.NewUser(0, Mail, Bank));
			byte[] file = File.ReadAllBytes(Path.Combine(Ui.DataFolder, "dbSites.xml"));
			// The saved sites file must not contain the site name as plain text.
			Assert.DoesNotContain("mail.example.org", Encoding.UTF8.GetString(file));
			cubby main = Ui.Login("secret1");
			Assert.Equal(new[] { "mail.example.org", "Bank.example.com" }, Ui.Texts(Ui.Get<ListView>(main, "listViewLoginInfo"), 0));
		}

		[Fact]
		public void FilterByWebsitesAndReset()
		{
			cubby main = Ui.NewUser(0, Mail, Bank);
			ListView list = Ui.Get<ListView>(main, "listViewLoginInfo");
			Ui.Answer(Ui.Fill("BANK"));
			Ui.Get<ToolStripMenuItem>(main, "toolStripMenuItemFilterByWebsite").PerformClick();
			// BANK matches Bank.example.com, so matching ignores case, and the tab title gains an
			// asterisk while filtered.
			Assert.Equal(new[] { "Bank.example.com" }, Ui.Texts(list, 0));
			Assert.Equal("Login Info *", Ui.Get<TabPage>(main, "tabPageLoginInfo").Text);
			// Reset brings back every row and the plain title.
			Ui.Get<ToolStripMenuItem>(main, "toolStripMenuItemResetWebsiteFiltering").PerformClick();
			Assert.Equal(2, list.Items.Count);
			Assert.Equal("Login Info", Ui.Get<TabPage>(main, "tabPageLoginInfo").Text);
		}

		[Fact]
		public void CopiesUserNameAndPasswordWhenNotEmpty()
		{
			cubby main = Ui.NewUser(0, Mail, Bank);
			ListView list = Ui.Get<ListView>(main, "listViewLoginInfo");
			ToolStripMenuItem userName = Ui.Get<ToolStripMenuItem>(main, "userNameToolStripMenuItem");
			ToolStripMenuItem password = Ui.Get<ToolStripMenuItem>(main, "passwordToolStripMenuItem");
			list.Items[1].Selected = true;
			Assert.False(userName.Enabled);
			// Password copy stays enabled, since Bank's password is not empty.
			Assert.True(password.Enabled);
			list.Items[0].Selected = true;
			Assert.True(userName.Enabled);
			userName.PerformClick();
			Assert.Equal("alice", Clipboard.GetText());
			password.PerformClick();
			Assert.Equal("pw1", Clipboard.GetText());
		}

		[Fact]
		public void ColumnClickSortsThenReverses()
		{
			cubby main = Ui.NewUser(0, Mail, Bank, new[] { "c.example.net", "carol", "pw3" });
			ListView list = Ui.Get<ListView>(main, "listViewLoginInfo");
			Ui.Raise(list, "OnColumnClick", new ColumnClickEventArgs(0));
			// The first click sorts ascending; a second click on the same column reverses.
			Assert.Equal(new[] { "Bank.example.com", "c.example.net", "mail.example.org" }, Ui.Texts(list, 0));
			Ui.Raise(list, "OnColumnClick", new ColumnClickEventArgs(0));
			Assert.Equal(new[] { "mail.example.org", "c.example.net", "Bank.example.com" }, Ui.Texts(list, 0));
			Ui.Raise(list, "OnColumnClick", new ColumnClickEventArgs(2));
			// A click on another column sorts it ascending again, giving pw1, pw2, pw3.
			Assert.Equal(new[] { "pw1", "pw2", "pw3" }, Ui.Texts(list, 2));
		}
	}
}
