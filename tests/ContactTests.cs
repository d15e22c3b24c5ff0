/*
 * UI tests of the contacts tab: adding, editing by double-click, deleting with confirmation,
 * encrypted saving and reloading after login, filtering by name, copying to the clipboard and
 * sorting by column.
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
	public class ContactTests : UiTest
	{
		/// <summary>
		/// Ann's comment mixes LF, CR LF and a lone CR; the whole-item copy below expects each as
		/// CR LF, which is what Utils.ReplaceSingleCRorLF gives.
		/// </summary>
		private static readonly string[] Ann = { "Ann Lee", "555-0101", "555-0102", "ann@example.org", "1 Main St", "front door\ncode 42\r\nor\rback" };
		/// <summary>
		/// Bob has empty cell, address and comment fields.
		/// </summary>
		private static readonly string[] Bob = { "bob Roe", "555-0201", "", "bob@example.org", "", "" };

		[Fact]
		public void AddedContactsAreListed()
		{
			cubby main = Ui.NewUser(1, Ann, Bob);
			ListView list = Ui.Get<ListView>(main, "listViewPhoneAddress");
			Assert.Equal(new[] { "Ann Lee", "bob Roe" }, Ui.Texts(list, 0));
			Assert.Equal(new[] { "ann@example.org", "bob@example.org" }, Ui.Texts(list, 2));
			// The stored comment keeps its original line breaks.
			Assert.Equal(Ann[5], main.addressItemList[0].Comment);
		}

		[Fact]
		public void DoubleClickEditsTheContact()
		{
			cubby main = Ui.NewUser(1, Ann, Bob);
			ListView list = Ui.Get<ListView>(main, "listViewPhoneAddress");
			list.Items[1].Selected = true;
			Ui.Answer(Ui.Fill("bob Roe", "555-0299"));
			Ui.Raise(list, "OnDoubleClick", EventArgs.Empty);
			Assert.Equal("Edit/View e-mail, phone, address", Ui.Shown[0]);
			Assert.Equal(new[] { "555-0101", "555-0299" }, Ui.Texts(list, 1));
			// Only name and phone are given, yet the e-mail survives because the edit dialog
			// pre-fills every box from the item.
			Assert.Equal("bob@example.org", main.addressItemList[1].Email);
		}

		[Fact]
		public void DeleteAsksAndNeedsASelection()
		{
			cubby main = Ui.NewUser(1, Ann, Bob);
			ListView list = Ui.Get<ListView>(main, "listViewPhoneAddress");
			Button delete = Ui.Get<Button>(main, "buttonDelete");
			Ui.Answer(Ui.Press(DialogResult.OK));
			delete.PerformClick();
			list.Items[1].Selected = true;
			Ui.Answer(Ui.Press(DialogResult.Yes));
			delete.PerformClick();
			// Delete without a selection only warns; with a selection it asks, and Yes removes the
			// item.
			Assert.Equal(new[] { "No item selected", "Are you sure to delete item \"bob Roe\"" }, Ui.Shown);
			Assert.Equal(new[] { "Ann Lee" }, Ui.Texts(list, 0));
		}

		[Fact]
		public void ContactsAreSavedEncryptedAndComeBackAfterLogin()
		{
			Ui.Close(Ui.NewUser(1, Ann, Bob));
			byte[] file = File.ReadAllBytes(Path.Combine(Ui.DataFolder, "dbAddresses.xml"));
			// The file on disk must not hold the name as plain text.
			Assert.DoesNotContain("Ann Lee", Encoding.UTF8.GetString(file));
			cubby main = Ui.Login("secret1");
			Assert.Equal(new[] { "Ann Lee", "bob Roe" }, Ui.Texts(Ui.Get<ListView>(main, "listViewPhoneAddress"), 0));
		}

		[Fact]
		public void FilterByNamesMarksTheTabAndResets()
		{
			cubby main = Ui.NewUser(1, Ann, Bob);
			ListView list = Ui.Get<ListView>(main, "listViewPhoneAddress");
			// Upper-case ROE still matches bob Roe, so the filter ignores case.
			Ui.Answer(Ui.Fill("ROE"));
			Ui.Get<ToolStripMenuItem>(main, "filterByNamesToolStripMenuItem").PerformClick();
			Assert.Equal(new[] { "bob Roe" }, Ui.Texts(list, 0));
			Assert.Equal("Phones, e-mails, Addresses *", Ui.Get<TabPage>(main, "tabPagePhonesAndAddresses").Text);
			// Cancelling the filter dialog keeps the previous filter, since FilterText writes it
			// only on OK.
			Ui.Answer(Ui.Press(DialogResult.Cancel));
			Ui.Get<ToolStripMenuItem>(main, "filterByNamesToolStripMenuItem").PerformClick();
			Assert.Equal("ROE", main.addressFilter);
			Ui.Get<ToolStripMenuItem>(main, "resetToolStripMenuItem").PerformClick();
			Assert.Equal(2, list.Items.Count);
			Assert.Equal("Phones, e-mails, Addresses", Ui.Get<TabPage>(main, "tabPagePhonesAndAddresses").Text);
		}

		[Fact]
		public void CopiesWholeItemThenEmail()
		{
			cubby main = Ui.NewUser(1, Ann, Bob);
			ListView list = Ui.Get<ListView>(main, "listViewPhoneAddress");
			// The copy menu is disabled until a row is selected.
			Assert.False(Ui.Get<ToolStripMenuItem>(main, "copySelectItemToClipboardToolStripMenuItem").Enabled);
			list.Items[0].Selected = true;
			Assert.True(Ui.Get<ToolStripMenuItem>(main, "copySelectItemToClipboardToolStripMenuItem").Enabled);
			Ui.Get<ToolStripMenuItem>(main, "wholeItemToolStripMenuItem").PerformClick();
			Assert.Equal("Name: Ann Lee\r\nPhone: 555-0101\r\nCell: 555-0102\r\nE-mail: ann@example.org\r\nAddress: 1 Main St\r\n"
				+ "Comment: front door\r\ncode 42\r\nor\r\nback", Clipboard.GetText());
			Ui.Get<ToolStripMenuItem>(main, "emailToolStripMenuItem").PerformClick();
			Assert.Equal("ann@example.org", Clipboard.GetText());
		}

		[Fact]
		public void ColumnClickSortsThenReverses()
		{
			// Bob is added first, so the asserted order comes from the sort: the first click
			// ascends and the second reverses.
			cubby main = Ui.NewUser(1, Bob, Ann);
			ListView list = Ui.Get<ListView>(main, "listViewPhoneAddress");
			Ui.Raise(list, "OnColumnClick", new ColumnClickEventArgs(0));
			Assert.Equal(new[] { "Ann Lee", "bob Roe" }, Ui.Texts(list, 0));
			Ui.Raise(list, "OnColumnClick", new ColumnClickEventArgs(0));
			Assert.Equal(new[] { "bob Roe", "Ann Lee" }, Ui.Texts(list, 0));
		}
	}
}
