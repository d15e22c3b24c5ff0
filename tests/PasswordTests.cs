/*
 * Covers creating a password, logging in, the wipe after too many wrong logins, and changing
 * settings on the Settings tab. Each test queues its dialog answers before Ui.Start or Ui.Login
 * constructs the window: Fill types into the visible text boxes in tab order and clicks the accept
 * button, and Press sets the message box's DialogResult. Shown then lists every dialog title and
 * message in the order they appeared. The tests also check the statics that cubby keeps after
 * these steps.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using usb_cubby;

namespace tests
{
	public class PasswordTests : UiTest
	{
		private static readonly string[] Mail = { "mail.example.org", "alice", "pw1" };

		[Fact]
		public void CreateRefusesAnEmptyOrUnconfirmedPassword()
		{
			Ui.FreshStart();
			// An empty password and then a mismatched confirmation are each refused with a message
			// box, after which the Create Password dialog reopens. That gives the five entries
			// asserted below.
			cubby main = Ui.Start(Ui.Fill("alice", "", ""), Ui.Press(DialogResult.OK),
				Ui.Fill("alice", "secret1", "secret2"), Ui.Press(DialogResult.OK),
				Ui.Fill("alice", "secret1", "secret1"));
			Assert.Equal(new[] { "Create Password", "Password is empty or does not match", "Create Password", "Password is empty or does not match", "Create Password" }, Ui.Shown);
			Assert.Equal("alice", cubby.userName);
			// The key asserted is the password's ASCII bytes followed by one extra character.
			Assert.Equal(System.Text.Encoding.ASCII.GetBytes("secret1q"), cubby.key);
			// The password file is left read-only, which is why FreshStart clears its attributes
			// before deleting it.
			Assert.True(File.GetAttributes(cubby.dataPassword).HasFlag(FileAttributes.ReadOnly));
		}

		[Fact]
		public void CancelledPasswordDialogStartsNoWindow()
		{
			Ui.FreshStart();
			Ui.Answer(Ui.Press(DialogResult.Cancel));
			bool windowRan = false;
			// If Main enters a window's message loop, this tick fires after 3 s, records that, and
			// closes the first open form so the call returns. Without a loop the tick never runs.
			Timer closer = new Timer();
			closer.Interval = 3000;
			closer.Tick += delegate { windowRan = true; closer.Stop(); Application.OpenForms[0].Close(); };
			closer.Start();
			typeof(cubby).Assembly.GetType("usb_cubby.Program").GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
			closer.Dispose();
			Assert.Equal(new[] { "Create Password" }, Ui.Shown);
			Assert.False(windowRan);
		}

		[Fact]
		public void LoginRefusesAWrongPasswordOrUserAndTakesTheRightOne()
		{
			Ui.Close(Ui.NewUser(0, Mail));
			// The first attempt uses a wrong password and the second a wrong user name; each is
			// refused with the same message. Only the third attempt is accepted.
			cubby main = Ui.Login("secret2", Ui.Press(DialogResult.OK), Ui.Fill("bob", "secret1"), Ui.Press(DialogResult.OK), Ui.Fill("alice", "secret1"));
			Assert.Equal(new[] { "Login", "Wrong user name or password", "Login", "Wrong user name or password", "Login" }, Ui.Shown);
			Assert.Equal(new[] { "mail.example.org" }, Ui.Texts(Ui.Get<ListView>(main, "listViewLoginInfo"), 0));
		}

		[Fact]
		public void WrongLoginsWipeTheDataFolder()
		{
			Ui.Close(Ui.NewUser(0, Mail));
			// With the limit at 2, the second wrong login wipes the data, so no further login step
			// is queued.
			cubby.numberWrongOfAttempts = 2;
			cubby main = Ui.Login("secret2", Ui.Press(DialogResult.OK), Ui.Fill("alice", "secret3"), Ui.Press(DialogResult.OK));
			Assert.Equal("Too many wrong logins: all data has been deleted", Ui.Shown.Last());
			Assert.Null(cubby.key);
			Assert.Empty(Directory.GetFiles(Ui.DataFolder));
		}

		[Fact]
		public void SettingsTabChangesPasswordTimeoutAndWrongLogins()
		{
			cubby main = Ui.NewUser(0, Mail);
			// Tab 2 is Settings, where buttonAdd acts as the save button.
			Ui.Get<TabControl>(main, "tabControlFunctions").SelectedIndex = 2;
			Button save = Ui.Get<Button>(main, "buttonAdd");
			Ui.Get<TextBox>(main, "textBoxCurrentPassword").Text = "secret1";
			Ui.Get<TextBox>(main, "textBoxNewPassword").Text = "newpass1";
			// The mismatched confirmation is refused first, and the fields stay filled for the
			// second save.
			Ui.Get<TextBox>(main, "textBoxConfirmPassword").Text = "newpass2";
			Ui.Answer(Ui.Press(DialogResult.OK));
			save.PerformClick();
			Ui.Get<TextBox>(main, "textBoxConfirmPassword").Text = "newpass1";
			Ui.Get<NumericUpDown>(main, "numericUpDownTimeout").Value = 3;
			Ui.Get<NumericUpDown>(main, "numericUpDownWrongLoginAttempt").Value = 2;
			Ui.Answer(Ui.Press(DialogResult.OK));
			save.PerformClick();
			Assert.Equal(new[] { "New password is empty or does not match", "Password and other settings have been updated!" }, Ui.Shown);
			Ui.Close(main);

			// After the change the old password is refused and the new one accepted. The entries
			// and both settings survive.
			main = Ui.Login("secret1", Ui.Press(DialogResult.OK), Ui.Fill("alice", "newpass1"));
			Assert.Equal("Wrong user name or password", Ui.Shown[1]);
			Assert.Equal(new[] { "mail.example.org" }, Ui.Texts(Ui.Get<ListView>(main, "listViewLoginInfo"), 0));
			Assert.Equal(3, Ui.Get<NumericUpDown>(main, "numericUpDownTimeout").Value);
			Assert.Equal(2, Ui.Get<NumericUpDown>(main, "numericUpDownWrongLoginAttempt").Value);
			// The timeout is kept in minutes: 3 becomes 3 × 60 × 1000 = 180000 ms on the timer.
			Assert.Equal(3 * 60 * 1000, main.TimeoutTimer.Interval);
		}
	}
}
