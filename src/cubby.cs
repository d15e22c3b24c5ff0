/*
 * Runs the main window of a store for website logins and contact entries. The constructor builds
 * file paths in a DataFiles folder next to the executable and shows a PasswordForm to create a
 * password or log in. It then decrypts two DES-encrypted XML files into siteItemList and
 * addressItemList and fills the two list views. Add, edit and delete actions change a list and
 * then rewrite that list's whole file. Each list view row keeps its item's position in the backing
 * list in ImageIndex, so filtering and sorting never break edits. A timer, restarted by ResetTimer
 * on almost every user action, hides the window, overwrites the clipboard if it was used, and
 * exits the application when it fires.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Text;
using System.Timers;
using System.Threading;
using System.Runtime.InteropServices;

namespace usb_cubby
{
	/// <summary>
	/// Main form. The static fields below are public and are read or set outside this class, for
	/// example through PasswordForm.SaveCredentials and the dialogs that receive this form.
	/// </summary>
	public class cubby : System.Windows.Forms.Form
	{
		/// <summary>
		/// TimeExpired runs on a System.Timers thread-pool thread, where Clipboard.SetText cannot
		/// be used because it needs an STA thread, so these Win32 imports let it write the
		/// clipboard directly.
		/// </summary>
		[DllImport("user32.dll")]
		static extern IntPtr GetClipboardData(uint uFormat);
		[DllImport("user32.dll")]
		static extern bool IsClipboardFormatAvailable(uint format);
		[DllImport("user32.dll", SetLastError = true)]
		static extern bool OpenClipboard(IntPtr hWndNewOwner);
		[DllImport("user32.dll", SetLastError = true)]
		static extern bool CloseClipboard();
		[DllImport("kernel32.dll")]
		static extern IntPtr GlobalLock(IntPtr hMem);
		[DllImport("kernel32.dll")]
		static extern bool GlobalUnlock(IntPtr hMem);
		/// <summary>
		/// On success the system takes ownership of the handle passed here, so the caller must free
		/// it only when this returns false.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern bool SetClipboardData(uint uFormat, IntPtr data);

		// Clipboard
		private const uint CF_UNICODETEXT = 13;

		// Add "About" to System Menu
		private const int WM_SYSCOMMAND = 0x112;
		/// <summary>
		/// AppendMenu flags: MF_STRING adds a text command and MF_SEPARATOR adds a divider line.
		/// </summary>
		private const int MF_STRING = 0x0;
		private const int MF_SEPARATOR = 0x800;

		/// <summary>
		/// With bRevert false this returns the window's own copy of the system menu, which the
		/// constructor can change.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool AppendMenu(IntPtr hMenu, int uFlags, int uIDNewItem, string lpNewItem);
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool InsertMenu(IntPtr hMenu, int uPosition, int uFlags, int uIDNewItem, string lpNewItem);

		/// <summary>
		/// Command id given to the appended About item; WndProc compares it with the WParam of
		/// WM_SYSCOMMAND.
		/// </summary>
		private int SYSMENU_ABOUT_ID = 0x1;

		/// <summary>
		/// Full paths, set in the constructor from the DataFiles folder; they stay empty until
		/// then.
		/// </summary>
		public static string dataBaseFileSites = "";
		public static string dataBaseFileAddresses = "";
		public static string dataPassword = "";
		public static string dataSettings = "";
		/// <summary>
		/// File names that the constructor combines with the DataFiles folder path.
		/// </summary>
		private const string dataBaseFileSitesN = "dbSites.xml";
		public const string dataBaseFileAddressesN = "dbAddresses.xml";
		public const string dataPasswordN = "password.xml";
		public const string dataSettingsN = "settings.xml";

		// DES key and initialization vector for 
		// encription of data.
		public static byte[] key;
		/// <summary>
		/// DES takes an 8-byte key and an 8-byte IV. key and iv must already hold the data key when
		/// the constructor decrypts the files, and key is passed to SaveCredentials as the current
		/// key.
		/// </summary>
		public static byte[] iv;
		/// <summary>
		/// Fixed key and IV used only for settings.xml, so that file does not depend on the login
		/// password.
		/// </summary>
		public static byte[] keySettings = new byte[8]{1,2,3,4,5,6,7,8};
		public static byte[] ivSettings = new byte[8]{1,2,3,4,5,6,7,8};

		/// <summary>
		/// Backing lists for the two views. An item's position here is what each
		/// ListViewItem.ImageIndex stores, and add/edit dialogs get this form plus that index, or
		/// -1 for a new item.
		/// </summary>
		public System.Collections.Generic.List<SiteItem> siteItemList = new System.Collections.Generic.List<SiteItem>();
		public System.Collections.Generic.List<PhoneEmailAddress> addressItemList = new System.Collections.Generic.List<PhoneEmailAddress>();

		/// <summary>
		/// Plain text of the current login; textBoxCurrentPassword must match password exactly
		/// before Save is enabled.
		/// </summary>
		public static string userName = "";
		public static string password = "";
		/// <summary>
		/// Both values are copied to the numeric controls in the constructor and written to
		/// settings.xml on Save.
		/// </summary>
		public static int numberWrongOfAttempts = 0;
		/// <summary>
		/// Session length in minutes; 0 turns the timer off. Example: 5 gives an interval of 5 * 60
		/// * 1000 = 300000 ms.
		/// </summary>
		public static int timeout = 1;
		/// <summary>
		/// Raises Elapsed on a thread-pool thread, not the UI thread, which is why TimeExpired
		/// marshals its UI work.
		/// </summary>
		public System.Timers.Timer TimeoutTimer;

		/// <summary>
		/// Only copied into the Settings object by UpdateSettingFile.
		/// </summary>
		public static string server = "http://data-cubby.example";
		public static string protocol = "http";
		public static int port = 80;

		/// <summary>
		/// monitoring is saved into settings.xml by UpdateSettingFile.
		/// </summary>
		public static bool monitoring = false;
		public static bool control = false;

		/// <summary>
		/// One sorter per list view; each remembers the sort column and direction between header
		/// clicks.
		/// </summary>
		private ListViewColumnSorter lvwColumnSorterSites;
		private ListViewColumnSorter lvwColumnSorterAddresses;

		/// <summary>
		/// Case-insensitive substring filters; an empty string shows every item. After a FilterText
		/// dialog closes, the view is rebuilt from these values.
		/// </summary>
		public string webSiteFilter = "";
		public string addressFilter = "";

		/// <summary>
		/// Set when a copy menu item puts data on the clipboard, so that timeout or closing
		/// overwrites it.
		/// </summary>
		private bool bClipboardWasUsed = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TabControl tabControlFunctions;
		private System.Windows.Forms.TabPage tabPageLoginInfo;
		private System.Windows.Forms.TabPage tabPageSettings;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.ListView listViewLoginInfo;
		private System.Windows.Forms.ColumnHeader columnHeaderSite;
		private System.Windows.Forms.ColumnHeader columnHeaderUserName;
		private System.Windows.Forms.ColumnHeader columnHeaderPassword;
		private System.Windows.Forms.TabPage tabPagePhonesAndAddresses;
		private System.Windows.Forms.TabPage tabPageRemoteControl;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.ListView listViewPhoneAddress;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderPhone;
		private System.Windows.Forms.ColumnHeader columnHeaderEmail;
		private System.Windows.Forms.LinkLabel linkLabelWebSite;
		private System.Windows.Forms.Label labelWrongLoginAttempt;
		private System.Windows.Forms.NumericUpDown numericUpDownWrongLoginAttempt;
		private System.Windows.Forms.Label labelDeleteAfterLoginAttempts;
		private System.Windows.Forms.GroupBox groupBoxChangePassword;
		private System.Windows.Forms.TextBox textBoxConfirmPassword;
		private System.Windows.Forms.Label labelConfirmPassword;
		private System.Windows.Forms.TextBox textBoxNewPassword;
		private System.Windows.Forms.Label labelNewPassword;
		private System.Windows.Forms.TextBox textBoxCurrentPassword;
		private System.Windows.Forms.Label labelCurrentPassword;
		private System.Windows.Forms.Label labelMin;
		private System.Windows.Forms.NumericUpDown numericUpDownTimeout;
		private System.Windows.Forms.Label labelTimeout;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripWebsites;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFilterByWebsite;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemResetWebsiteFiltering;
		private System.Windows.Forms.Label labelFiltered;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripAddresses;
		private System.Windows.Forms.ToolStripMenuItem filterByNamesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItem;
		private System.Windows.Forms.Label labelNotImplemented;
		private System.Windows.Forms.ToolStripMenuItem copySiteItemToClipboardToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem userNameToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem passwordToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copySelectItemToClipboardToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem wholeItemToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem emailToolStripMenuItem;

		/// <summary>
		/// Held only while an add/edit dialog is open, so that SetFormVisible can close it on
		/// timeout; each caller resets it to null afterwards.
		/// </summary>
		private AddEditWebSite addEditWebSite = null;
		private AddEditAddress addEditAddress = null;

		/// <summary>
		/// Order matters here. The login dialog runs before InitializeComponent. If it is
		/// cancelled, the constructor returns with no controls built, no timer, and no data loaded.
		/// </summary>
		public cubby()
		{
			FileInfo fil = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
			// Data folder sits next to the executable and is created on first run.
			string appPath =Path.Combine(fil.Directory.ToString(), "DataFiles");
			if ( ! Directory.Exists(appPath) ) 
			{
				Directory.CreateDirectory(appPath);
			}

			dataBaseFileSites = Path.Combine(appPath, dataBaseFileSitesN);
			dataBaseFileAddresses = Path.Combine(appPath, dataBaseFileAddressesN);
			dataPassword = Path.Combine(appPath, dataPasswordN);
			dataSettings = Path.Combine(appPath, dataSettingsN);

			DialogResult ret;
			// A missing password.xml is treated as first use, so the dialog is opened in
			// create-password mode instead of login mode.
			if ( ! File.Exists(dataPassword)  )
			{
				PasswordForm pform = new PasswordForm(true/*new password creation*/);
				pform.Text = "Create Password";
				ret = pform.ShowDialog();
			}
			else
			{
				PasswordForm pform = new PasswordForm(false/*new password creation*/);
				pform.Text = "Login";
				ret = pform.ShowDialog();
			}
			if ( ret == DialogResult.Cancel)
			{
				return;
			}

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			lvwColumnSorterSites = new ListViewColumnSorter();
			lvwColumnSorterAddresses = new ListViewColumnSorter();
			this.listViewLoginInfo.ListViewItemSorter = lvwColumnSorterSites;
			this.listViewPhoneAddress.ListViewItemSorter = lvwColumnSorterAddresses;

			// The timer is always created so ResetTimer can call Stop and Start on it. It only
			// starts when timeout is above 0; for example, 1 minute gives 60000 ms.
			TimeoutTimer = new System.Timers.Timer();
			TimeoutTimer.Elapsed += new ElapsedEventHandler(TimeExpired);	
			if( timeout > 0 )
			{
				TimeoutTimer.Interval = timeout * 60 * 1000;
				TimeoutTimer.Start();
			}

			// These controls show the static values as they stand after the login dialog has
			// closed.
			numericUpDownWrongLoginAttempt.Value = numberWrongOfAttempts;
			numericUpDownTimeout.Value = timeout;
			LinkLabel.Link link = new LinkLabel.Link();
			link.LinkData = "http://data-cubby.example/";
			this.linkLabelWebSite.Links.Add(link);


			// Loads the sites file: decrypt with key and iv, read all the text, then deserialize a
			// SiteItem array. A missing file is ignored, so the list starts empty.
			try
			{
				string decrypted = "";
				// DES encryption object
				using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
					using (FileStream fStream = new FileStream(dataBaseFileSites, FileMode.Open, FileAccess.Read))
						using (CryptoStream cStream = new CryptoStream(fStream, des.CreateDecryptor(key, iv), CryptoStreamMode.Read))
							using (StreamReader sReader = new StreamReader(cStream))
							{
								decrypted = sReader.ReadToEnd();
								// Retrieve the array from XML file	
								XmlSerializer xmls = new XmlSerializer(typeof(SiteItem[]));
								// The decrypted text is encoded back to UTF-8 bytes because the
								// serializer reads from a stream.
								MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(decrypted));    
								SiteItem[] items = (SiteItem[])xmls.Deserialize(ms);
								siteItemList.AddRange(items);
								UpdateListViewSites();
							}
			}
			catch (FileNotFoundException)
			{
			}
			catch(InvalidOperationException ex)
			{
				// XmlSerializer raises InvalidOperationException on XML it cannot parse; the user
				// can choose to delete the file, and it is then recreated on the next save.
				if ( File.Exists(dataBaseFileSites) )
				{
					if(MessageBox.Show(string.Format("Delete data file. ({0})",ex.Message),
						"Error reading datafile", MessageBoxButtons.YesNo) == DialogResult.Yes)
						File.Delete(dataBaseFileSites);
				}
			}
			catch(System.Security.Cryptography.CryptographicException ex)
			{
				// A wrong key or a damaged file usually shows up as a CryptographicException from
				// bad padding on the last block, and is handled like unreadable XML.
				if ( File.Exists(dataBaseFileSites) )
				{
					if ( MessageBox.Show(string.Format("Delete data file. ({0})",ex.Message),
						"Error reading datafile", MessageBoxButtons.YesNo) == DialogResult.Yes)
							File.Delete(dataBaseFileSites);
				}
			}
			catch ( Exception ex)
			{
				MessageBox.Show(ex.Message);
			}


			// Same loading steps for the addresses file, into addressItemList.
			try
			{
				string decrypted = "";
				// DES encryption object
				using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
					using (FileStream fStream = new FileStream(dataBaseFileAddresses, FileMode.Open, FileAccess.Read))
						using (CryptoStream cStream = new CryptoStream(fStream, des.CreateDecryptor(key, iv), CryptoStreamMode.Read))
							using (StreamReader sReader = new StreamReader(cStream))
							{
								decrypted = sReader.ReadToEnd();
								// Retrieve the array from XML file	
								XmlSerializer xmls = new XmlSerializer(typeof(PhoneEmailAddress[]));
								MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(decrypted));    
								PhoneEmailAddress[] items = (PhoneEmailAddress[])xmls.Deserialize(ms);
								addressItemList.AddRange(items);
								UpdateListViewAddresses();
							}
			}
			catch (FileNotFoundException)
			{
			}
			catch(InvalidOperationException ex)
			{
				if ( File.Exists(dataBaseFileAddresses) )
				{
					if(MessageBox.Show(string.Format("Delete data file. ({0})",ex.Message),
						"Error reading datafile", MessageBoxButtons.YesNo) == DialogResult.Yes)
						File.Delete(dataBaseFileAddresses);
				}
			}
			catch(System.Security.Cryptography.CryptographicException ex)
			{
				if ( File.Exists(dataBaseFileAddresses) )
				{
					if ( MessageBox.Show(string.Format("Delete data file. ({0})",ex.Message),
						"Error reading datafile", MessageBoxButtons.YesNo) == DialogResult.Yes)
						File.Delete(dataBaseFileAddresses);
				}
			}
			catch ( Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

			this.StartPosition = FormStartPosition.CenterScreen;

			// Add "About" to System Menu
			// Get a HANDLE to a copy of this form's system (window)
			IntPtr hSysMenu = GetSystemMenu(this.Handle, false);

			// Add a separator line
			AppendMenu(hSysMenu, MF_SEPARATOR, 0, string.Empty);

			// Insert About menu
			AppendMenu(hSysMenu, MF_STRING, SYSMENU_ABOUT_ID, "&About…");
		}

		/// <summary>
		/// Stop followed by Start restarts the countdown from the full interval. Does nothing when
		/// timeout is 0, because the timer was never started.
		/// </summary>
		public void ResetTimer()
		{
			if( timeout > 0 )
			{
				// Reset time-out timer
				TimeoutTimer.Stop();
				TimeoutTimer.Start();
			}
		}

		#region "Controls"

		/// <summary>
		/// Dispatches on the selected tab: 0 adds a website, 1 adds an address, and 2 saves the
		/// password and settings. Tab 3 does nothing, since the button is disabled there.
		/// </summary>
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			this.ResetTimer();
			if ( tabControlFunctions.SelectedIndex == 0 )
			{
				// Index -1 tells the dialog it is creating a new item instead of editing one.
				this.addEditWebSite = new AddEditWebSite(this, -1);
				this.addEditWebSite.Text = "Add new website";
				if ( this.addEditWebSite.ShowDialog() == DialogResult.OK )
				{
					this.UpdateDataFileSites();
				}
				// Cleared so that a later timeout does not try to close a dialog that has already
				// closed.
				this.addEditWebSite = null;
			}
			if ( tabControlFunctions.SelectedIndex == 1 )
			{
				this.addEditAddress = new AddEditAddress(this, -1);
				this.addEditAddress.Text = "Add e-mail, phone, address";
				if ( this.addEditAddress.ShowDialog() == DialogResult.OK )
				{
					this.UpdateDataFileAddresses();
				}
				this.addEditAddress = null;
			}
			if ( tabControlFunctions.SelectedIndex == 2 )
			{
				// Nothing is saved unless the new password is non-empty and both boxes match.
				if ( this.textBoxNewPassword.Text == this.textBoxConfirmPassword.Text 
					&& this.textBoxConfirmPassword.Text.Length > 0 )
				{
					// Generate new key
					password = this.textBoxNewPassword.Text;
					// Key derivation: pad short passwords with a fixed suffix, then take the first
					// 8 ASCII bytes. Example: "abc" becomes "abcqwertyu", giving the key
					// "abcqwert". A one-character password gives exactly 8 characters. Non-ASCII
					// characters encode as '?'.
					string passEx = password;
					if ( passEx.Length < 8 )
						passEx += "qwertyu";
					byte[] newKey = Encoding.ASCII.GetBytes(passEx.Substring(0,8));

					// Clears read-only and other attributes on password.xml before SaveCredentials
					// is called.
					File.SetAttributes(dataPassword, FileAttributes.Normal);

					numberWrongOfAttempts = Convert.ToInt32(this.numericUpDownWrongLoginAttempt.Value);

					// The timer is stopped under the old timeout before the new value is read,
					// then restarted only if the new value is above 0.
					if ( timeout > 0 )
						TimeoutTimer.Stop();
					timeout =  Convert.ToInt32(this.numericUpDownTimeout.Value);
					if( timeout > 0 )
					{
						TimeoutTimer.Interval = timeout * 60 * 1000;
						TimeoutTimer.Start();
					}

					// The data files are rewritten with the static key, so they pick up the new
					// key only if key holds it by the time these calls run.
					if ( PasswordForm.SaveCredentials( key, newKey, userName, password) )
					{
						this.UpdateDataFileSites();
						this.UpdateDataFileAddresses();
						this.UpdateSettingFile();
					
						// Clear controls
						this.textBoxNewPassword.Text = "";
						this.textBoxConfirmPassword.Text = "";
						this.textBoxCurrentPassword.Text = "";
						// Save stays disabled until the current password is typed again.
						this.buttonAdd.Enabled = false;
						MessageBox.Show("Password and other settings have been updated!");
					}
					else
					{
						MessageBox.Show("Unable to change password");
					}
				}
				else
				{
					MessageBox.Show("New password is empty or does not match");
				}
			}	

			this.ResetTimer();
		}

		/// <summary>
		/// ImageIndex, not the row position, selects the backing item, so this works on filtered or
		/// sorted views.
		/// </summary>
		private void listViewLoginInfo_DoubleClick(object sender, System.EventArgs e)
		{
			ListViewItem lvi = this.listViewLoginInfo.Items[ this.listViewLoginInfo.SelectedIndices[0] ];

			this.addEditWebSite = new AddEditWebSite(this, lvi.ImageIndex);
			this.addEditWebSite.Text = "Edit/View site item";
			if ( this.addEditWebSite.ShowDialog() == DialogResult.OK )
			{
				this.UpdateDataFileSites();
			}
			this.addEditWebSite = null;

			this.ResetTimer();
		}

		/// <summary>
		/// Rewrites the whole sites file from siteItemList. FileMode.Create truncates the old file,
		/// and FlushFinalBlock writes the last padded DES block. On any exception the message is
		/// shown and the list view is not refreshed.
		/// </summary>
		private void UpdateDataFileSites()
		{
			try
			{
				SiteItem[] items = this.siteItemList.ToArray();
				using (FileStream fStream = File.Open(dataBaseFileSites, FileMode.Create))
					using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
						using (CryptoStream cStream = new CryptoStream(fStream, des.CreateEncryptor(key, iv), CryptoStreamMode.Write))
						{ 
							// Serialize the items to the crypto stream.
							XmlSerializer xmls = new XmlSerializer(items.GetType());
							xmls.Serialize(cStream, items);
							cStream.FlushFinalBlock();
						}
				this.UpdateListViewSites();
			}
			catch ( Exception ex)
			{
				MessageBox.Show("Exception (UpdateDataFileSites): " + ex.Message);
			}
		}

		/// <summary>
		/// Saves the current static settings to settings.xml, encrypted with keySettings and
		/// ivSettings instead of the password-derived key.
		/// </summary>
		private void UpdateSettingFile()
		{
			try
			{
				Settings sets = new Settings();
				sets.Monitoring = monitoring;
				sets.NumberWrongOfAttempts = numberWrongOfAttempts;
				sets.TimeOut = timeout;
				sets.Port = port;
				sets.Protocol = protocol;
				sets.Server = server;				

				using (FileStream fStream = File.Open(dataSettings, FileMode.Create))
					using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
						using (CryptoStream cStream = new CryptoStream(fStream, des.CreateEncryptor(keySettings, ivSettings), CryptoStreamMode.Write))
						{ 
							// Serialize the settings to the crypto stream.
							XmlSerializer xmls = new XmlSerializer(sets.GetType());
							xmls.Serialize(cStream, sets);
							cStream.FlushFinalBlock();
						}
			}
			catch ( Exception ex)
			{
				MessageBox.Show("Exception (UpdateSettingFile): " + ex.Message);
			}
		}

		/// <summary>
		/// Same as UpdateDataFileSites, but for addressItemList and the addresses file.
		/// </summary>
		private void UpdateDataFileAddresses()
		{
			try
			{
				PhoneEmailAddress[] items = this.addressItemList.ToArray();
				using (FileStream fStream = File.Open(dataBaseFileAddresses, FileMode.Create))
					using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
						using (CryptoStream cStream = new CryptoStream(fStream, des.CreateEncryptor(key, iv), CryptoStreamMode.Write))
						{ 
							// Serialize the items to the crypto stream.
							XmlSerializer xmls = new XmlSerializer(items.GetType());
							xmls.Serialize(cStream, items);
							cStream.FlushFinalBlock();
						}
				this.UpdateListViewAddresses();
			}
			catch ( Exception ex)
			{
				MessageBox.Show("Exception (UpdateDataFileAddresses): " + ex.Message);
			}
		}

		/// <summary>
		/// Rebuilds the view from siteItemList. ind counts every item, including filtered-out ones,
		/// so ImageIndex stays equal to the list position. Example: with [a.com, b.org, c.com] and
		/// filter "com", the rows are a.com with index 0 and c.com with index 2.
		/// </summary>
		private void UpdateListViewSites()
		{
			this.listViewLoginInfo.Items.Clear();
			int ind = 0;
			foreach ( SiteItem item in this.siteItemList )
			{
				if ( string.IsNullOrEmpty(this.webSiteFilter) || item.Site.IndexOf(this.webSiteFilter, 0, StringComparison.OrdinalIgnoreCase) >= 0 )
				{
					ListViewItem lvi = new ListViewItem();
					lvi.ImageIndex = ind;
					lvi.Text = item.Site;
					lvi.SubItems.Add(item.UserName);
					lvi.SubItems.Add(item.Password);
					this.listViewLoginInfo.Items.Add(lvi);
				}
				ind++;
			}
			this.ResetTimer();
		}

		/// <summary>
		/// Same rebuild for addresses, filtered on Name.
		/// </summary>
		private void UpdateListViewAddresses()
		{
			this.listViewPhoneAddress.Items.Clear();
			int ind = 0;
			foreach ( PhoneEmailAddress item in this.addressItemList )
			{
				if ( string.IsNullOrEmpty(this.addressFilter) || item.Name.IndexOf(this.addressFilter, 0, StringComparison.OrdinalIgnoreCase) >= 0 )
				{
					ListViewItem lvi = new ListViewItem();
					lvi.ImageIndex = ind;
					lvi.Text = item.Name;
					lvi.SubItems.Add(item.Phone);
					lvi.SubItems.Add(item.Email);
					this.listViewPhoneAddress.Items.Add(lvi);
				}
				ind++;
			}
			this.ResetTimer();
		}

		/// <summary>
		/// Deletes the selected item on tab 0 or 1 after a Yes confirmation. RemoveAt uses
		/// ImageIndex, then the view is rebuilt and the file rewritten, so the remaining rows get
		/// fresh indices.
		/// </summary>
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			this.ResetTimer();
			if ( tabControlFunctions.SelectedIndex == 0 )
			{
				if ( this.listViewLoginInfo.SelectedIndices.Count > 0)
				{
					ListViewItem lvi = this.listViewLoginInfo.Items[ this.listViewLoginInfo.SelectedIndices[0] ];
					if (DialogResult.Yes == 
						MessageBox.Show(string.Format("Are you sure to delete item \"{0}\"",lvi.Text), "Delete warning", MessageBoxButtons.YesNo))
					{
						this.siteItemList.RemoveAt(lvi.ImageIndex);
						this.UpdateListViewSites();
						this.UpdateDataFileSites();
					}
				}
				else
				{
					MessageBox.Show("No item selected");
				}
			}
			if ( tabControlFunctions.SelectedIndex == 1 )
			{
				if ( this.listViewPhoneAddress.SelectedIndices.Count > 0)
				{
					ListViewItem lvi = this.listViewPhoneAddress.Items[ this.listViewPhoneAddress.SelectedIndices[0] ];
					if (DialogResult.Yes == 
						MessageBox.Show(string.Format("Are you sure to delete item \"{0}\"",lvi.Text), "Delete warning", MessageBoxButtons.YesNo))
					{
						this.addressItemList.RemoveAt(lvi.ImageIndex);
						this.UpdateListViewAddresses();
						this.UpdateDataFileAddresses();
					}
				}
				else
				{
					MessageBox.Show("No item selected");
				}
			}	

			this.ResetTimer();
		}

		private void listViewPhoneAddress_DoubleClick(object sender, System.EventArgs e)
		{
			ListViewItem lvi = this.listViewPhoneAddress.Items[ this.listViewPhoneAddress.SelectedIndices[0] ];

			this.addEditAddress = new AddEditAddress(this, lvi.ImageIndex);
			this.addEditAddress.Text = "Edit/View e-mail, phone, address";
			if ( this.addEditAddress.ShowDialog() == DialogResult.OK )
			{
				this.UpdateDataFileAddresses();
			}
			this.addEditAddress = null;

			this.ResetTimer();
		}

		/// <summary>
		/// Tabs 0 and 1 use the button as Add. Tabs 2 and 3 turn it into a disabled Save and hide
		/// Delete; only a matching current password enables Save.
		/// </summary>
		private void tabControlFunctions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( tabControlFunctions.SelectedIndex == 0 || tabControlFunctions.SelectedIndex == 1 )
			{
				this.buttonAdd.Text = "Add";
				this.buttonAdd.Enabled = true;
				this.buttonDelete.Visible = true;
			}
			if ( tabControlFunctions.SelectedIndex == 2 || tabControlFunctions.SelectedIndex ==3 )
			{
				this.buttonAdd.Text = "Save";
				this.buttonAdd.Enabled = false;
				this.buttonDelete.Visible = false;
			}

			this.ResetTimer();
		}

		/// <summary>
		/// Passes the link's string to Process.Start, which opens it with the default handler for
		/// that scheme.
		/// </summary>
		private void linkLabelWebSite_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start( e.Link.LinkData as string );
			this.ResetTimer();
		}

		/// <summary>
		/// Hides the main window and closes any open add/edit dialog. It touches controls, so it
		/// must run on the UI thread.
		/// </summary>
		private void SetFormVisible( bool bVisible)
		{
			this.Visible = bVisible;
			if ( this.addEditWebSite != null )
				this.addEditWebSite.Close();
			if ( this.addEditAddress != null )
				this.addEditAddress.Close();
		}

		delegate void SetFormVisibleDelegate(bool bVisible);

		/// <summary>
		/// Called from the timer thread, so InvokeRequired is true there and the call is marshalled
		/// with a blocking Invoke.
		/// </summary>
		private void SetFormVisibleThread(bool bVisible)
		{
			if (this.InvokeRequired)
				this.Invoke(new SetFormVisibleDelegate(SetFormVisible), new object[] { bVisible });
			else
				SetFormVisible(bVisible);
		}

		#endregion

		#region "Timer"

		/// <summary>
		/// Exact, case-sensitive comparison with the stored password; any other text keeps Save
		/// disabled.
		/// </summary>
		private void textBoxCurrentPassword_TextChanged(object sender, System.EventArgs e)
		{
			bool enabled = false;
			if ( this.textBoxCurrentPassword.Text == cubby.password )
				enabled = true;
			this.buttonAdd.Enabled = enabled;
			this.ResetTimer();
		}

		/// <summary>
		/// Runs on a timer thread in this order: hide the UI, overwrite the clipboard, stop the
		/// timer, warn the user, then exit on the UI thread.
		/// </summary>
		private void TimeExpired(object source, ElapsedEventArgs e)
		{
			SetFormVisibleThread(false);
			// Erase clipboard
			if( bClipboardWasUsed )
			{
				// The clipboard is only overwritten when it currently holds Unicode text;
				// otherwise bClipboardWasUsed stays set.
				if (IsClipboardFormatAvailable(CF_UNICODETEXT))
				{
					if (OpenClipboard(IntPtr.Zero))
					{
						IntPtr hglb = Marshal.StringToHGlobalUni("erased");
						// On success the system owns hglb and the flag is cleared. On failure the
						// buffer is still ours and is freed.
						if (SetClipboardData(CF_UNICODETEXT, hglb))
						{
							bClipboardWasUsed = false;
						}
						else
						{
							Marshal.FreeHGlobal(hglb);
						}
						CloseClipboard();
					}
				}
			}

			// Timers.Timer repeats by default, so it is stopped before the message box blocks this
			// thread; otherwise it would fire again.
			TimeoutTimer.Stop();
			MessageBox.Show("usb-cubby session has been expired!","Timeout", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			// Application.Exit is marshalled onto the UI thread through Invoke.
			this.Invoke(new MethodInvoker(Application.Exit));
		}
		
		#endregion

		/// <summary>
		/// Typing in a password box counts as activity and restarts the timeout.
		/// </summary>
		private void textBoxNewPassword_TextChanged(object sender, System.EventArgs e)
		{
			this.ResetTimer();
		}

		private void textBoxConfirmPassword_TextChanged(object sender, System.EventArgs e)
		{
			this.ResetTimer();
		}

		private void numericUpDownWrongLoginAttempt_ValueChanged(object sender, System.EventArgs e)
		{
			this.ResetTimer();
		}

		private void numericUpDownTimeout_ValueChanged(object sender, System.EventArgs e)
		{
			this.ResetTimer();
		}

		/// <summary>
		/// Clicking the current sort column flips its direction, and clicking another column sorts
		/// it ascending. Sort() applies the sorter set in the constructor.
		/// </summary>
		private void listViewLoginInfo_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			this.ResetTimer();
			if ( e.Column == lvwColumnSorterSites.SortColumn )
			{
				// Reverse the current sort direction for this column
				if ( lvwColumnSorterSites.Order == SortOrder.Ascending )
					lvwColumnSorterSites.Order = SortOrder.Descending;
				else
					lvwColumnSorterSites.Order = SortOrder.Ascending;
			}
			else
			{
				// Sort by the new column, ascending
				lvwColumnSorterSites.SortColumn = e.Column;
				lvwColumnSorterSites.Order = SortOrder.Ascending;
			}
			this.listViewLoginInfo.Sort();
		}

		private void listViewPhoneAddress_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			this.ResetTimer();
			if ( e.Column == lvwColumnSorterAddresses.SortColumn )
			{
				// Reverse the current sort direction for this column
				if ( lvwColumnSorterAddresses.Order == SortOrder.Ascending )
					lvwColumnSorterAddresses.Order = SortOrder.Descending;
				else
					lvwColumnSorterAddresses.Order = SortOrder.Ascending;
			}
			else
			{
				// Sort by the new column, ascending
				lvwColumnSorterAddresses.SortColumn = e.Column;
				lvwColumnSorterAddresses.Order = SortOrder.Ascending;
			}
			this.listViewPhoneAddress.Sort();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer components only on an explicit Dispose, not during finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cubby));
			this.tabControlFunctions = new System.Windows.Forms.TabControl();
			this.contextMenuStripAddresses = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.filterByNamesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copySelectItemToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tabPageLoginInfo = new System.Windows.Forms.TabPage();
			this.listViewLoginInfo = new System.Windows.Forms.ListView();
			this.columnHeaderSite = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderUserName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderPassword = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStripWebsites = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItemFilterByWebsite = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemResetWebsiteFiltering = new System.Windows.Forms.ToolStripMenuItem();
			this.copySiteItemToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.userNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.passwordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tabPagePhonesAndAddresses = new System.Windows.Forms.TabPage();
			this.listViewPhoneAddress = new System.Windows.Forms.ListView();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderPhone = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderEmail = new System.Windows.Forms.ColumnHeader();
			this.tabPageSettings = new System.Windows.Forms.TabPage();
			this.labelMin = new System.Windows.Forms.Label();
			this.numericUpDownTimeout = new System.Windows.Forms.NumericUpDown();
			this.labelTimeout = new System.Windows.Forms.Label();
			this.labelWrongLoginAttempt = new System.Windows.Forms.Label();
			this.numericUpDownWrongLoginAttempt = new System.Windows.Forms.NumericUpDown();
			this.labelDeleteAfterLoginAttempts = new System.Windows.Forms.Label();
			this.groupBoxChangePassword = new System.Windows.Forms.GroupBox();
			this.textBoxConfirmPassword = new System.Windows.Forms.TextBox();
			this.labelConfirmPassword = new System.Windows.Forms.Label();
			this.textBoxNewPassword = new System.Windows.Forms.TextBox();
			this.labelNewPassword = new System.Windows.Forms.Label();
			this.textBoxCurrentPassword = new System.Windows.Forms.TextBox();
			this.labelCurrentPassword = new System.Windows.Forms.Label();
			this.tabPageRemoteControl = new System.Windows.Forms.TabPage();
			this.labelNotImplemented = new System.Windows.Forms.Label();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.linkLabelWebSite = new System.Windows.Forms.LinkLabel();
			this.labelFiltered = new System.Windows.Forms.Label();
			this.wholeItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.emailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tabControlFunctions.SuspendLayout();
			this.contextMenuStripAddresses.SuspendLayout();
			this.tabPageLoginInfo.SuspendLayout();
			this.contextMenuStripWebsites.SuspendLayout();
			this.tabPagePhonesAndAddresses.SuspendLayout();
			this.tabPageSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWrongLoginAttempt)).BeginInit();
			this.groupBoxChangePassword.SuspendLayout();
			this.tabPageRemoteControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlFunctions
			// 
			this.tabControlFunctions.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.tabControlFunctions.ContextMenuStrip = this.contextMenuStripAddresses;
			this.tabControlFunctions.Controls.Add(this.tabPageLoginInfo);
			this.tabControlFunctions.Controls.Add(this.tabPagePhonesAndAddresses);
			this.tabControlFunctions.Controls.Add(this.tabPageSettings);
			this.tabControlFunctions.Controls.Add(this.tabPageRemoteControl);
			this.tabControlFunctions.Location = new System.Drawing.Point(12, 13);
			this.tabControlFunctions.Name = "tabControlFunctions";
			this.tabControlFunctions.SelectedIndex = 0;
			this.tabControlFunctions.Size = new System.Drawing.Size(493, 260);
			this.tabControlFunctions.TabIndex = 0;
			this.tabControlFunctions.SelectedIndexChanged += new System.EventHandler(this.tabControlFunctions_SelectedIndexChanged);
			// 
			// contextMenuStripAddresses
			// 
			this.contextMenuStripAddresses.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																									   this.filterByNamesToolStripMenuItem,
																									   this.resetToolStripMenuItem,
																									   this.copySelectItemToClipboardToolStripMenuItem});
			this.contextMenuStripAddresses.Name = "contextMenuStripAddresses";
			this.contextMenuStripAddresses.Size = new System.Drawing.Size(241, 92);
			// 
			// filterByNamesToolStripMenuItem
			// 
			this.filterByNamesToolStripMenuItem.Name = "filterByNamesToolStripMenuItem";
			this.filterByNamesToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
			this.filterByNamesToolStripMenuItem.Text = "Filter by Names";
			this.filterByNamesToolStripMenuItem.Click += new System.EventHandler(this.filterByNamesToolStripMenuItem_Click);
			// 
			// resetToolStripMenuItem
			// 
			this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
			this.resetToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
			this.resetToolStripMenuItem.Text = "Reset Filtering";
			this.resetToolStripMenuItem.Click += new System.EventHandler(this.resetToolStripMenuItem_Click);
			// 
			// copySelectItemToClipboardToolStripMenuItem
			// 
			this.copySelectItemToClipboardToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																																this.wholeItemToolStripMenuItem,
																																this.emailToolStripMenuItem});
			this.copySelectItemToClipboardToolStripMenuItem.Enabled = false;
			this.copySelectItemToClipboardToolStripMenuItem.Name = "copySelectItemToClipboardToolStripMenuItem";
			this.copySelectItemToClipboardToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
			this.copySelectItemToClipboardToolStripMenuItem.Text = "Copy Selected Item to Clipboard";
			// 
			// tabPageLoginInfo
			// 
			this.tabPageLoginInfo.Controls.Add(this.listViewLoginInfo);
			this.tabPageLoginInfo.Location = new System.Drawing.Point(4, 22);
			this.tabPageLoginInfo.Name = "tabPageLoginInfo";
			this.tabPageLoginInfo.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageLoginInfo.Size = new System.Drawing.Size(485, 234);
			this.tabPageLoginInfo.TabIndex = 0;
			this.tabPageLoginInfo.Text = "Login Info";
			this.tabPageLoginInfo.UseVisualStyleBackColor = true;
			// 
			// listViewLoginInfo
			// 
			this.listViewLoginInfo.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.listViewLoginInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								 this.columnHeaderSite,
																								 this.columnHeaderUserName,
																								 this.columnHeaderPassword});
			this.listViewLoginInfo.ContextMenuStrip = this.contextMenuStripWebsites;
			this.listViewLoginInfo.FullRowSelect = true;
			this.listViewLoginInfo.Location = new System.Drawing.Point(4, 4);
			this.listViewLoginInfo.MultiSelect = false;
			this.listViewLoginInfo.Name = "listViewLoginInfo";
			this.listViewLoginInfo.Size = new System.Drawing.Size(481, 224);
			this.listViewLoginInfo.TabIndex = 0;
			this.listViewLoginInfo.UseCompatibleStateImageBehavior = false;
			this.listViewLoginInfo.View = System.Windows.Forms.View.Details;
			this.listViewLoginInfo.DoubleClick += new System.EventHandler(this.listViewLoginInfo_DoubleClick);
			this.listViewLoginInfo.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewLoginInfo_ColumnClick);
			this.listViewLoginInfo.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewLoginInfo_ItemSelectionChanged);
			// 
			// columnHeaderSite
			// 
			this.columnHeaderSite.Text = "Website";
			this.columnHeaderSite.Width = 178;
			// 
			// columnHeaderUserName
			// 
			this.columnHeaderUserName.Text = "User Name";
			this.columnHeaderUserName.Width = 144;
			// 
			// columnHeaderPassword
			// 
			this.columnHeaderPassword.Text = "Password";
			this.columnHeaderPassword.Width = 139;
			// 
			// contextMenuStripWebsites
			// 
			this.contextMenuStripWebsites.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {						
																									   this.toolStripMenuItemFilterByWebsite,
																									   this.toolStripMenuItemResetWebsiteFiltering,
																									   this.copySiteItemToClipboardToolStripMenuItem});
			this.contextMenuStripWebsites.Name = "contextMenuStripWebsites";
			this.contextMenuStripWebsites.Size = new System.Drawing.Size(241, 70);
			// 
			// toolStripMenuItemFilterByWebsite
			// 
			this.toolStripMenuItemFilterByWebsite.Name = "toolStripMenuItemFilterByWebsite";
			this.toolStripMenuItemFilterByWebsite.Size = new System.Drawing.Size(240, 22);
			this.toolStripMenuItemFilterByWebsite.Text = "Filter by Websites";
			this.toolStripMenuItemFilterByWebsite.Click += new System.EventHandler(this.toolStripMenuItemFilterByWebsite_Click);
			// 
			// toolStripMenuItemResetWebsiteFiltering
			// 
			this.toolStripMenuItemResetWebsiteFiltering.Name = "toolStripMenuItemResetWebsiteFiltering";
			this.toolStripMenuItemResetWebsiteFiltering.Size = new System.Drawing.Size(240, 22);
			this.toolStripMenuItemResetWebsiteFiltering.Text = "Reset Filtering";
			this.toolStripMenuItemResetWebsiteFiltering.Click += new System.EventHandler(this.toolStripMenuItemResetWebsiteFiltering_Click);
			// 
			// copySiteItemToClipboardToolStripMenuItem
			// 
			this.copySiteItemToClipboardToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																																  this.userNameToolStripMenuItem,
																																  this.passwordToolStripMenuItem});
			this.copySiteItemToClipboardToolStripMenuItem.Name = "copySiteItemToClipboardToolStripMenuItem";
			this.copySiteItemToClipboardToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
			this.copySiteItemToClipboardToolStripMenuItem.Text = "Selected Item Copy to Clipboard";
			// 
			// userNameToolStripMenuItem
			// 
			this.userNameToolStripMenuItem.Enabled = false;
			this.userNameToolStripMenuItem.Name = "userNameToolStripMenuItem";
			this.userNameToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.userNameToolStripMenuItem.Text = "User Name";
			this.userNameToolStripMenuItem.Click += new System.EventHandler(this.userNameToolStripMenuItem_Click);
			// 
			// passwordToolStripMenuItem
			// 
			this.passwordToolStripMenuItem.Enabled = false;
			this.passwordToolStripMenuItem.Name = "passwordToolStripMenuItem";
			this.passwordToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.passwordToolStripMenuItem.Text = "Password";
			this.passwordToolStripMenuItem.Click += new System.EventHandler(this.passwordToolStripMenuItem_Click);
			// 
			// tabPagePhonesAndAddresses
			// 
			this.tabPagePhonesAndAddresses.Controls.Add(this.listViewPhoneAddress);
			this.tabPagePhonesAndAddresses.Location = new System.Drawing.Point(4, 22);
			this.tabPagePhonesAndAddresses.Name = "tabPagePhonesAndAddresses";
			this.tabPagePhonesAndAddresses.Size = new System.Drawing.Size(485, 234);
			this.tabPagePhonesAndAddresses.TabIndex = 2;
			this.tabPagePhonesAndAddresses.Text = "Phones, e-mails, Addresses";
			this.tabPagePhonesAndAddresses.UseVisualStyleBackColor = true;
			// 
			// listViewPhoneAddress
			// 
			this.listViewPhoneAddress.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.listViewPhoneAddress.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								   this.columnHeaderName,
																								   this.columnHeaderPhone,
																								   this.columnHeaderEmail});
			this.listViewPhoneAddress.FullRowSelect = true;
			this.listViewPhoneAddress.Location = new System.Drawing.Point(0, 0);
			this.listViewPhoneAddress.MultiSelect = false;
			this.listViewPhoneAddress.Name = "listViewPhoneAddress";
			this.listViewPhoneAddress.Size = new System.Drawing.Size(482, 231);
			this.listViewPhoneAddress.TabIndex = 0;
			this.listViewPhoneAddress.UseCompatibleStateImageBehavior = false;
			this.listViewPhoneAddress.View = System.Windows.Forms.View.Details;
			this.listViewPhoneAddress.SelectedIndexChanged += new System.EventHandler(this.listViewPhoneAddress_SelectedIndexChanged);
			this.listViewPhoneAddress.DoubleClick += new System.EventHandler(this.listViewPhoneAddress_DoubleClick);
			this.listViewPhoneAddress.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewPhoneAddress_ColumnClick);
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Name";
			this.columnHeaderName.Width = 147;
			// 
			// columnHeaderPhone
			// 
			this.columnHeaderPhone.Text = "Phone";
			this.columnHeaderPhone.Width = 134;
			// 
			// columnHeaderEmail
			// 
			this.columnHeaderEmail.Text = "e-mail";
			this.columnHeaderEmail.Width = 216;
			// 
			// tabPageSettings
			// 
			this.tabPageSettings.Controls.Add(this.labelMin);
			this.tabPageSettings.Controls.Add(this.numericUpDownTimeout);
			this.tabPageSettings.Controls.Add(this.labelTimeout);
			this.tabPageSettings.Controls.Add(this.labelWrongLoginAttempt);
			this.tabPageSettings.Controls.Add(this.numericUpDownWrongLoginAttempt);
			this.tabPageSettings.Controls.Add(this.labelDeleteAfterLoginAttempts);
			this.tabPageSettings.Controls.Add(this.groupBoxChangePassword);
			this.tabPageSettings.Controls.Add(this.textBoxCurrentPassword);
			this.tabPageSettings.Controls.Add(this.labelCurrentPassword);
			this.tabPageSettings.Location = new System.Drawing.Point(4, 22);
			this.tabPageSettings.Name = "tabPageSettings";
			this.tabPageSettings.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageSettings.Size = new System.Drawing.Size(485, 234);
			this.tabPageSettings.TabIndex = 1;
			this.tabPageSettings.Text = "Settings";
			this.tabPageSettings.UseVisualStyleBackColor = true;
			// 
			// labelMin
			// 
			this.labelMin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelMin.AutoSize = true;
			this.labelMin.Location = new System.Drawing.Point(183, 191);
			this.labelMin.Name = "labelMin";
			this.labelMin.Size = new System.Drawing.Size(108, 13);
			this.labelMin.TabIndex = 8;
			this.labelMin.Text = "minutes (0 - unlimited)";
			// 
			// numericUpDownTimeout
			// 
			this.numericUpDownTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.numericUpDownTimeout.Location = new System.Drawing.Point(131, 188);
			this.numericUpDownTimeout.Name = "numericUpDownTimeout";
			this.numericUpDownTimeout.Size = new System.Drawing.Size(41, 20);
			this.numericUpDownTimeout.TabIndex = 7;
			this.numericUpDownTimeout.ValueChanged += new System.EventHandler(this.numericUpDownTimeout_ValueChanged);
			// 
			// labelTimeout
			// 
			this.labelTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelTimeout.AutoSize = true;
			this.labelTimeout.Location = new System.Drawing.Point(19, 188);
			this.labelTimeout.Name = "labelTimeout";
			this.labelTimeout.Size = new System.Drawing.Size(51, 13);
			this.labelTimeout.TabIndex = 6;
			this.labelTimeout.Text = "Time out:";
			// 
			// labelWrongLoginAttempt
			// 
			this.labelWrongLoginAttempt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelWrongLoginAttempt.AutoSize = true;
			this.labelWrongLoginAttempt.Location = new System.Drawing.Point(178, 152);
			this.labelWrongLoginAttempt.Name = "labelWrongLoginAttempt";
			this.labelWrongLoginAttempt.Size = new System.Drawing.Size(172, 13);
			this.labelWrongLoginAttempt.TabIndex = 5;
			this.labelWrongLoginAttempt.Text = "Wrong Login Attempt (0 - unlimited)";
			// 
			// numericUpDownWrongLoginAttempt
			// 
			this.numericUpDownWrongLoginAttempt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.numericUpDownWrongLoginAttempt.Location = new System.Drawing.Point(131, 150);
			this.numericUpDownWrongLoginAttempt.Name = "numericUpDownWrongLoginAttempt";
			this.numericUpDownWrongLoginAttempt.Size = new System.Drawing.Size(41, 20);
			this.numericUpDownWrongLoginAttempt.TabIndex = 4;
			this.numericUpDownWrongLoginAttempt.ValueChanged += new System.EventHandler(this.numericUpDownWrongLoginAttempt_ValueChanged);
			// 
			// labelDeleteAfterLoginAttempts
			// 
			this.labelDeleteAfterLoginAttempts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelDeleteAfterLoginAttempts.AutoSize = true;
			this.labelDeleteAfterLoginAttempts.Location = new System.Drawing.Point(19, 153);
			this.labelDeleteAfterLoginAttempts.Name = "labelDeleteAfterLoginAttempts";
			this.labelDeleteAfterLoginAttempts.Size = new System.Drawing.Size(106, 13);
			this.labelDeleteAfterLoginAttempts.TabIndex = 3;
			this.labelDeleteAfterLoginAttempts.Text = "Delete All Data After ";
			// 
			// groupBoxChangePassword
			// 
			this.groupBoxChangePassword.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxChangePassword.Controls.Add(this.textBoxConfirmPassword);
			this.groupBoxChangePassword.Controls.Add(this.labelConfirmPassword);
			this.groupBoxChangePassword.Controls.Add(this.textBoxNewPassword);
			this.groupBoxChangePassword.Controls.Add(this.labelNewPassword);
			this.groupBoxChangePassword.Location = new System.Drawing.Point(13, 47);
			this.groupBoxChangePassword.Name = "groupBoxChangePassword";
			this.groupBoxChangePassword.Size = new System.Drawing.Size(451, 88);
			this.groupBoxChangePassword.TabIndex = 2;
			this.groupBoxChangePassword.TabStop = false;
			this.groupBoxChangePassword.Text = "Change Password";
			// 
			// textBoxConfirmPassword
			// 
			this.textBoxConfirmPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxConfirmPassword.Location = new System.Drawing.Point(120, 49);
			this.textBoxConfirmPassword.Name = "textBoxConfirmPassword";
			this.textBoxConfirmPassword.Size = new System.Drawing.Size(313, 20);
			this.textBoxConfirmPassword.TabIndex = 3;
			this.textBoxConfirmPassword.UseSystemPasswordChar = true;
			this.textBoxConfirmPassword.TextChanged += new System.EventHandler(this.textBoxConfirmPassword_TextChanged);
			// 
			// labelConfirmPassword
			// 
			this.labelConfirmPassword.AutoSize = true;
			this.labelConfirmPassword.Location = new System.Drawing.Point(6, 49);
			this.labelConfirmPassword.Name = "labelConfirmPassword";
			this.labelConfirmPassword.Size = new System.Drawing.Size(94, 13);
			this.labelConfirmPassword.TabIndex = 2;
			this.labelConfirmPassword.Text = "Confirm Password:";
			// 
			// textBoxNewPassword
			// 
			this.textBoxNewPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxNewPassword.Location = new System.Drawing.Point(120, 20);
			this.textBoxNewPassword.Name = "textBoxNewPassword";
			this.textBoxNewPassword.Size = new System.Drawing.Size(313, 20);
			this.textBoxNewPassword.TabIndex = 1;
			this.textBoxNewPassword.UseSystemPasswordChar = true;
			this.textBoxNewPassword.TextChanged += new System.EventHandler(this.textBoxNewPassword_TextChanged);
			// 
			// labelNewPassword
			// 
			this.labelNewPassword.AutoSize = true;
			this.labelNewPassword.Location = new System.Drawing.Point(6, 23);
			this.labelNewPassword.Name = "labelNewPassword";
			this.labelNewPassword.Size = new System.Drawing.Size(81, 13);
			this.labelNewPassword.TabIndex = 0;
			this.labelNewPassword.Text = "New Password:";
			// 
			// textBoxCurrentPassword
			// 
			this.textBoxCurrentPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxCurrentPassword.Location = new System.Drawing.Point(133, 13);
			this.textBoxCurrentPassword.Name = "textBoxCurrentPassword";
			this.textBoxCurrentPassword.Size = new System.Drawing.Size(313, 20);
			this.textBoxCurrentPassword.TabIndex = 1;
			this.textBoxCurrentPassword.UseSystemPasswordChar = true;
			this.textBoxCurrentPassword.TextChanged += new System.EventHandler(this.textBoxCurrentPassword_TextChanged);
			// 
			// labelCurrentPassword
			// 
			this.labelCurrentPassword.AutoSize = true;
			this.labelCurrentPassword.Location = new System.Drawing.Point(19, 13);
			this.labelCurrentPassword.Name = "labelCurrentPassword";
			this.labelCurrentPassword.Size = new System.Drawing.Size(96, 13);
			this.labelCurrentPassword.TabIndex = 0;
			this.labelCurrentPassword.Text = "Current Password: ";
			// 
			// tabPageRemoteControl
			// 
			this.tabPageRemoteControl.Controls.Add(this.labelNotImplemented);
			this.tabPageRemoteControl.Location = new System.Drawing.Point(4, 22);
			this.tabPageRemoteControl.Name = "tabPageRemoteControl";
			this.tabPageRemoteControl.Size = new System.Drawing.Size(485, 234);
			this.tabPageRemoteControl.TabIndex = 3;
			this.tabPageRemoteControl.Text = "Remote Control";
			this.tabPageRemoteControl.UseVisualStyleBackColor = true;
			// 
			// labelNotImplemented
			// 
			this.labelNotImplemented.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.labelNotImplemented.AutoSize = true;
			this.labelNotImplemented.Font = new System.Drawing.Font("Arial Black", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelNotImplemented.Location = new System.Drawing.Point(140, 66);
			this.labelNotImplemented.Name = "labelNotImplemented";
			this.labelNotImplemented.Size = new System.Drawing.Size(211, 30);
			this.labelNotImplemented.TabIndex = 0;
			this.labelNotImplemented.Text = "Not Implemented";
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.buttonAdd.Location = new System.Drawing.Point(29, 293);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(75, 23);
			this.buttonAdd.TabIndex = 1;
			this.buttonAdd.Text = "Add";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonDelete.Location = new System.Drawing.Point(428, 292);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(75, 23);
			this.buttonDelete.TabIndex = 2;
			this.buttonDelete.Text = "Delete";
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// linkLabelWebSite
			// 
			this.linkLabelWebSite.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.linkLabelWebSite.AutoSize = true;
			this.linkLabelWebSite.Location = new System.Drawing.Point(146, 297);
			this.linkLabelWebSite.Name = "linkLabelWebSite";
			this.linkLabelWebSite.Size = new System.Drawing.Size(166, 13);
			this.linkLabelWebSite.TabIndex = 3;
			this.linkLabelWebSite.TabStop = true;
			this.linkLabelWebSite.Text = "http://data-cubby.example";
			this.linkLabelWebSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWebSite_LinkClicked);
			// 
			// labelFiltered
			// 
			this.labelFiltered.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.labelFiltered.AutoSize = true;
			this.labelFiltered.Location = new System.Drawing.Point(16, 276);
			this.labelFiltered.Name = "labelFiltered";
			this.labelFiltered.Size = new System.Drawing.Size(100, 13);
			this.labelFiltered.TabIndex = 4;
			this.labelFiltered.Text = "* List View is filtered";
			// 
			// wholeItemToolStripMenuItem
			// 
			this.wholeItemToolStripMenuItem.Name = "wholeItemToolStripMenuItem";
			this.wholeItemToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.wholeItemToolStripMenuItem.Text = "Whole Item";
			this.wholeItemToolStripMenuItem.Click += new System.EventHandler(this.wholeItemToolStripMenuItem_Click);
			// 
			// emailToolStripMenuItem
			// 
			this.emailToolStripMenuItem.Name = "emailToolStripMenuItem";
			this.emailToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.emailToolStripMenuItem.Text = "E-mail";
			this.emailToolStripMenuItem.Click += new System.EventHandler(this.emailToolStripMenuItem_Click);
			// 
			// cubby
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(537, 333);
			this.Controls.Add(this.labelFiltered);
			this.Controls.Add(this.linkLabelWebSite);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.tabControlFunctions);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "cubby";
			this.Text = "usb-cubby";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.cubby_FormClosed);
			this.tabControlFunctions.ResumeLayout(false);
			this.contextMenuStripAddresses.ResumeLayout(false);
			this.tabPageLoginInfo.ResumeLayout(false);
			this.contextMenuStripWebsites.ResumeLayout(false);
			this.tabPagePhonesAndAddresses.ResumeLayout(false);
			this.tabPageSettings.ResumeLayout(false);
			this.tabPageSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWrongLoginAttempt)).EndInit();
			this.groupBoxChangePassword.ResumeLayout(false);
			this.groupBoxChangePassword.PerformLayout();
			this.tabPageRemoteControl.ResumeLayout(false);
			this.tabPageRemoteControl.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion



		/// <summary>
		/// Clears the site filter and restores the plain tab title; UpdateListViewSites also
		/// restarts the timer.
		/// </summary>
		private void toolStripMenuItemResetWebsiteFiltering_Click(object sender, System.EventArgs e)
		{
			this.webSiteFilter = "";
			this.UpdateListViewSites();
			this.tabPageLoginInfo.Text = "Login Info";
		}

		/// <summary>
		/// The second argument is true for the website filter and false for the names filter. A "
		/// *" on the tab title marks a filter that is still active after the dialog.
		/// </summary>
		private void toolStripMenuItemFilterByWebsite_Click(object sender, System.EventArgs e)
		{
			this.ResetTimer();
			FilterText ft = new FilterText(this,true);
			ft.ShowDialog();
			this.UpdateListViewSites();
			if ( string.IsNullOrEmpty(this.webSiteFilter) )
				this.tabPageLoginInfo.Text = "Login Info";
			else
				this.tabPageLoginInfo.Text = "Login Info *";
		}
		
		/// <summary>
		/// Clears the name filter and restores the plain title of the addresses tab.
		/// </summary>
		private void resetToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.ResetTimer();
			this.addressFilter = "";
			this.UpdateListViewAddresses();
			this.tabPagePhonesAndAddresses.Text = "Phones, e-mails, Addresses";
		}

		private void filterByNamesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.ResetTimer();
			FilterText ft = new FilterText(this,false);
			ft.ShowDialog();
			this.UpdateListViewAddresses();
			if ( string.IsNullOrEmpty(this.addressFilter) )
				this.tabPagePhonesAndAddresses.Text = "Phones, e-mails, Addresses";
			else
				this.tabPagePhonesAndAddresses.Text = "Phones, e-mails, Addresses *";
		}
		
		/// <summary>
		/// SubItems[1] is the user name column. ItemSelectionChanged enables this item only when
		/// that cell is not empty, which matters because Clipboard.SetText rejects an empty string.
		/// </summary>
		private void userNameToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Copy user name to clipboard
			if ( this.listViewLoginInfo.SelectedIndices.Count == 1 )
			{
				ListViewItem lvi = this.listViewLoginInfo.Items[ this.listViewLoginInfo.SelectedIndices[0] ];
				Clipboard.SetText(lvi.SubItems[1].Text);
				bClipboardWasUsed = true;
			}

			this.ResetTimer();
		}

		/// <summary>
		/// SubItems[2] is the password column, and it is enabled under the same non-empty rule.
		/// </summary>
		private void passwordToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Copy password to clipboard
			if ( this.listViewLoginInfo.SelectedIndices.Count == 1 )
			{
				ListViewItem lvi = this.listViewLoginInfo.Items[ this.listViewLoginInfo.SelectedIndices[0] ];
				Clipboard.SetText( lvi.SubItems[2].Text );
				bClipboardWasUsed = true;
			}

			this.ResetTimer();
		}

		/// <summary>
		/// Enables each copy item only when exactly one row is selected and its cell has text; the
		/// check is done separately for user name and password.
		/// </summary>
		private void listViewLoginInfo_ItemSelectionChanged(object sender, System.Windows.Forms.ListViewItemSelectionChangedEventArgs e)
		{
			ListView lv = (ListView)(sender);
			
			bool enabled = false;
			if( lv.SelectedIndices.Count == 1 )
			{
				ListViewItem lvi = lv.Items[ lv.SelectedIndices[0] ];
				if ( lvi.SubItems[1].Text.Length > 0)
					enabled = true;
			}
			this.userNameToolStripMenuItem.Enabled = enabled;

			enabled = false;
			if( lv.SelectedIndices.Count == 1 )
			{
				ListViewItem lvi = lv.Items[ lv.SelectedIndices[0] ];
				if ( lvi.SubItems[2].Text.Length > 0)
					enabled = true;
			}
			this.passwordToolStripMenuItem.Enabled = enabled;


			this.ResetTimer();
		}

		/// <summary>
		/// The copy submenu for addresses is enabled only when exactly one row is selected.
		/// </summary>
		private void listViewPhoneAddress_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool enabled = false;
			ListView lv = (ListView)(sender);
			
			if( lv.SelectedIndices.Count == 1 )
			{
				enabled = true;
			}
			this.copySelectItemToClipboardToolStripMenuItem.Enabled = enabled;
			this.ResetTimer();
		}

		/// <summary>
		/// Runs on the UI thread, so the managed Clipboard API can be used here, unlike in
		/// TimeExpired.
		/// </summary>
		private void cubby_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// Erase clipboard after closing application
			if( bClipboardWasUsed )
				Clipboard.SetText("erased");
		}

		/// <summary>
		/// Reads the backing item through ImageIndex to include Cell, Address and Comment, which
		/// the list view does not show. Lines are joined with CRLF, with no line break after the
		/// comment.
		/// </summary>
		private void wholeItemToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Copy whole item to clipboard
			if ( this.listViewPhoneAddress.SelectedIndices.Count == 1 )
			{
				string txt = "";
				ListViewItem lvi = this.listViewPhoneAddress.Items[ this.listViewPhoneAddress.SelectedIndices[0] ];
				PhoneEmailAddress item = this.addressItemList[lvi.ImageIndex];
				txt += "Name: " + item.Name + "\r\n";
				txt += "Phone: " + item.Phone + "\r\n";
				txt += "Cell: " + item.Cell + "\r\n";
				txt += "E-mail: " + item.Email + "\r\n";
				txt += "Address: " + item.Address + "\r\n";
				txt += "Comment: " + Utils.ReplaceSingleCRorLF(item.Comment);
				Clipboard.SetText(txt);
				bClipboardWasUsed = true;
			}

			this.ResetTimer();
		}

		private void emailToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Copy e-mail to clipboard
			if ( this.listViewPhoneAddress.SelectedIndices.Count == 1 )
			{
				ListViewItem lvi = this.listViewPhoneAddress.Items[ this.listViewPhoneAddress.SelectedIndices[0] ];
				// Reads the email from the backing item instead of the visible cell, through the
				// same ImageIndex mapping.
				PhoneEmailAddress item = this.addressItemList[lvi.ImageIndex];
				Clipboard.SetText(item.Email);
				bClipboardWasUsed = true;
			}

			this.ResetTimer();
		}

		/// <summary>
		/// The base handler runs first. After that, only a WM_SYSCOMMAND carrying the About item's
		/// id opens the About box.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m) 
		{
			base.WndProc(ref m);

			if ( m.Msg == WM_SYSCOMMAND && (int)m.WParam == SYSMENU_ABOUT_ID )
			{
				MessageBox.Show("usb-cubby. v. 1.3. 2014.\r\n\r\n© Sample Author",
					"About...", MessageBoxButtons.OK);
			}
		}
	}
}
