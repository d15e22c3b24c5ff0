/*
 * Drives the main window through the Ui helper, checking the session timeout, clipboard erasing,
 * the system-menu About box and a damaged data file. Most tests start with NewUser, which adds one
 * mail entry, then press buttons, menu items or send window messages. Afterwards they check the
 * texts that Ui.Shown recorded and the window, clipboard and file state that resulted. Ui.Answer
 * must come before the action that opens a modal form, because its timer skips forms that were
 * already open when it started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using usb_cubby;

namespace tests
{
	public class MainWindowTests : UiTest
	{
		private static readonly string[] Mail = { "mail.example.org", "alice", "pw1" };

		/// <summary>
		/// Assumes the list has at least one row, which NewUser with Mail provides. Selecting that
		/// row is what gives the menu item a user name to copy.
		/// </summary>
		private static void CopyUserName(cubby main)
		{
			Ui.Get<ListView>(main, "listViewLoginInfo").Items[0].Selected = true;
			Ui.Get<ToolStripMenuItem>(main, "userNameToolStripMenuItem").PerformClick();
		}

		[Fact]
		public void TimeoutClosesTheDialogHidesTheWindowAndErasesTheClipboard()
		{
			cubby main = Ui.NewUser(0, Mail);
			CopyUserName(main);
			int closedOnThread = 0;
			main.FormClosing += delegate { closedOnThread = Thread.CurrentThread.ManagedThreadId; };
			// Shortens the session to 1.5 s so it expires well inside the 10 s wait loop below.
			main.TimeoutTimer.Interval = 1500;
			// The empty first step leaves the Add dialog open, so the timeout fires while it is
			// modal. The second step presses OK on the expiry message box.
			Ui.Answer(f => { }, Ui.Press(DialogResult.OK));
			Ui.Get<Button>(main, "buttonAdd").PerformClick();
			Stopwatch waited = Stopwatch.StartNew();
			// Pumps messages on this thread, since the form's timers only tick while messages are
			// processed. The loop stops once the window is disposed, or after 10 s.
			while ( ! main.IsDisposed && waited.ElapsedMilliseconds < 10000 )
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			// Closing the Add dialog restarts the timer (ResetTimer): stop it before it expires again
			main.TimeoutTimer.Stop();
			Assert.Equal(new[] { "Add new website", "usb-cubby session has been expired!" }, Ui.Shown);
			// Still only the one entry from NewUser, because the Add dialog was closed without
			// adding anything.
			Assert.Single(main.siteItemList);
			Assert.False(main.Visible);
			Assert.False(Ui.Get<bool>(main, "bClipboardWasUsed"));
			Assert.True(main.IsDisposed);
			// The session ends on the UI thread, where the close handlers' clipboard call works
			Assert.Equal(Thread.CurrentThread.ManagedThreadId, closedOnThread);
			// Application.Exit closed every form and may have left a quit message: a dialog's loop takes it
			Ui.Answer(Ui.Press(DialogResult.Cancel));
			new Form().ShowDialog();
			// Resets cubby's statics, because this test ends without Ui.Close.
			Ui.Restart();
		}

		[Fact]
		public void ClosingErasesTheCopiedText()
		{
			cubby main = Ui.NewUser(0, Mail);
			CopyUserName(main);
			Assert.Equal("alice", Clipboard.GetText());
			Ui.Close(main);
			// Closing puts the placeholder text "erased" on the clipboard in place of the copied
			// user name.
			Assert.Equal("erased", Clipboard.GetText());
		}

		[Fact]
		public void SystemMenuAboutShowsTheAboutBox()
		{
			cubby main = Ui.NewUser(0);
			Ui.Answer(Ui.Press(DialogResult.OK));
			// Calls the protected WndProc by reflection so the message is handled as if Windows
			// had delivered it. Only the About box's text ends up in Shown.
			object[] message = { Message.Create(main.Handle, 0x112, (IntPtr)1, IntPtr.Zero) };
			typeof(cubby).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, message);
			Assert.Equal(new[] { "usb-cubby. v. 1.3. 2014.\r\n\r\n© Sample Author" }, Ui.Shown);
		}

		[Fact]
		public void DamagedDataFileIsKeptOrDeletedAsAnswered()
		{
			Ui.Close(Ui.NewUser(0, Mail));
			string sites = Path.Combine(Ui.DataFolder, "dbSites.xml");
			// Overwrites the sites file with bytes that cannot be loaded, so the next login has to
			// report it.
			File.WriteAllBytes(sites, Encoding.ASCII.GetBytes("not a data file!"));
			cubby main = Ui.Login("secret1", Ui.Press(DialogResult.No));
			// Shown[0] is the Login dialog's title and Shown[1] is the prompt. Answering No leaves
			// the file in place.
			Assert.StartsWith("Delete data file. (", Ui.Shown[1]);
			Assert.True(File.Exists(sites));
			Ui.Close(main);
			// Answering Yes deletes the file, and the window still opens, now with an empty list.
			main = Ui.Login("secret1", Ui.Press(DialogResult.Yes));
			Assert.False(File.Exists(sites));
			Assert.True(main.Visible);
			Assert.Empty(main.siteItemList);
		}
	}
}
