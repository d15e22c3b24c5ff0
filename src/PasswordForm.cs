/*
 * Start-up login dialog that either creates the first user name and password or checks typed ones
 * against the stored credentials. The credentials are an XML-serialized two-string array,
 * DES-encrypted with a key that MakeKey derives from the password and that also serves as the IV.
 * Saved settings are decrypted first with cubby's own settings key, so the wrong-attempt limit is
 * known before any login. On success, the key, IV, user name and password go into cubby's static
 * fields, and the dialog closes with OK.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Text;

namespace usb_cubby
{
	public class PasswordForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// True: the confirm box is shown and OK saves new credentials; false: OK checks the typed
		/// ones.
		/// </summary>
		private bool newPasswordCreation;
		private int wrongAttempts = 0;

		private System.Windows.Forms.Label labelUserName;
		private System.Windows.Forms.TextBox textBoxUserName;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Label labelConfirmPassword;
		private System.Windows.Forms.TextBox textBoxConfirmPassword;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public PasswordForm(bool newPasswordCreation)
		{
			this.newPasswordCreation = newPasswordCreation;
			InitializeComponent();
			this.labelConfirmPassword.Visible = newPasswordCreation;
			this.textBoxConfirmPassword.Visible = newPasswordCreation;

			// Settings saved by cubby.UpdateSettingFile; without them cubby's defaults stay
			if ( File.Exists(cubby.dataSettings) )
			{
				// Settings use their own key and IV rather than the user's, which is why they can
				// be read here before login.
				Settings sets = (Settings)ReadEncrypted(cubby.dataSettings, typeof(Settings), cubby.keySettings, cubby.ivSettings);
				cubby.monitoring = sets.Monitoring;
				cubby.numberWrongOfAttempts = sets.NumberWrongOfAttempts;
				cubby.timeout = sets.TimeOut;
				cubby.port = sets.Port;
				cubby.protocol = sets.Protocol;
				cubby.server = sets.Server;
			}
		}

		// DES key of a password, made as cubby's Settings tab makes it; the IV is the same bytes
		private static byte[] MakeKey(string password)
		{
			string passEx = password;
			// Example: "abc" becomes "abcqwertyu" and then "abcqwert"; passwords of 8 or more
			// characters use only their first 8. An empty one would leave 7 characters, so callers
			// here reject it first.
			if ( passEx.Length < 8 )
				passEx += "qwertyu";
			return Encoding.ASCII.GetBytes(passEx.Substring(0,8));
		}

		private static object ReadEncrypted(string file, Type type, byte[] key, byte[] iv)
		{
			using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
				using (FileStream fStream = new FileStream(file, FileMode.Open, FileAccess.Read))
					using (CryptoStream cStream = new CryptoStream(fStream, des.CreateDecryptor(key, iv), CryptoStreamMode.Read))
					{
						XmlSerializer xmls = new XmlSerializer(type);
						return xmls.Deserialize(cStream);
					}
		}

		public static bool SaveCredentials(byte[] oldKey, byte[] newKey, string userName, string password)
		{
			try
			{
				string[] credentials = new string[] { userName, password };
				using (FileStream fStream = File.Open(cubby.dataPassword, FileMode.Create))
					using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
						using (CryptoStream cStream = new CryptoStream(fStream, des.CreateEncryptor(newKey, newKey), CryptoStreamMode.Write))
						{
							XmlSerializer xmls = new XmlSerializer(credentials.GetType());
							xmls.Serialize(cStream, credentials);
							// Writes the last padded block so the file can be decrypted in full.
							cStream.FlushFinalBlock();
						}
				File.SetAttributes(cubby.dataPassword, FileAttributes.ReadOnly);
				cubby.key = newKey;
				cubby.iv = newKey;
				return true;
			}
			catch ( Exception )
			{
				return false;
			}
		}

		private bool CheckCredentials(string userName, string password)
		{
			try
			{
				byte[] loginKey = MakeKey(password);
				// A wrong password usually fails DES padding (CryptographicException) or yields
				// bytes the XML reader rejects (InvalidOperationException); both are caught below
				// as a failed login.
				string[] credentials = (string[])ReadEncrypted(cubby.dataPassword, typeof(string[]), loginKey, loginKey);
				if ( credentials[0] != userName || credentials[1] != password )
					return false;
				cubby.key = loginKey;
				cubby.iv = loginKey;
				return true;
			}
			catch ( InvalidOperationException )
			{
				return false;
			}
			catch ( CryptographicException )
			{
				return false;
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			string userName = this.textBoxUserName.Text;
			string password = this.textBoxPassword.Text;
			if ( this.newPasswordCreation )
			{
				// The confirm box must repeat the password, and an empty password is refused
				// because MakeKey needs at least one character.
				if ( password.Length == 0 || password != this.textBoxConfirmPassword.Text )
				{
					MessageBox.Show("Password is empty or does not match");
					return;
				}
				if ( ! SaveCredentials(null, MakeKey(password), userName, password) )
				{
					MessageBox.Show("Unable to save password");
					return;
				}
			}
			else if ( password.Length == 0 || ! CheckCredentials(userName, password) )
			{
				this.wrongAttempts++;
				// An empty password also counts as a failure. A limit of 0 or less never wipes;
				// with 3, the first two failures only warn and the third deletes the data.
				if ( cubby.numberWrongOfAttempts > 0 && this.wrongAttempts >= cubby.numberWrongOfAttempts )
				{
					foreach ( string file in Directory.GetFiles(Path.GetDirectoryName(cubby.dataPassword)) )
					{
						// Cleared first because File.Delete fails on read-only files, and the
						// password file is made read-only when it is saved.
						File.SetAttributes(file, FileAttributes.Normal);
						File.Delete(file);
					}
					MessageBox.Show("Too many wrong logins: all data has been deleted");
					this.DialogResult = DialogResult.Cancel;
					return;
				}
				MessageBox.Show("Wrong user name or password");
				return;
			}
			cubby.userName = userName;
			cubby.password = password;
			// buttonOK has no DialogResult of its own, so every failed path above leaves the
			// dialog open; only this line closes it with OK.
			this.DialogResult = DialogResult.OK;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelUserName = new System.Windows.Forms.Label();
			this.textBoxUserName = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.labelConfirmPassword = new System.Windows.Forms.Label();
			this.textBoxConfirmPassword = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelUserName
			// 
			this.labelUserName.AutoSize = true;
			this.labelUserName.Location = new System.Drawing.Point(12, 15);
			this.labelUserName.Name = "labelUserName";
			this.labelUserName.TabIndex = 0;
			this.labelUserName.Text = "User Name:";
			// 
			// textBoxUserName
			// 
			this.textBoxUserName.Location = new System.Drawing.Point(120, 12);
			this.textBoxUserName.Name = "textBoxUserName";
			this.textBoxUserName.Size = new System.Drawing.Size(190, 20);
			this.textBoxUserName.TabIndex = 1;
			// 
			// labelPassword
			// 
			this.labelPassword.AutoSize = true;
			this.labelPassword.Location = new System.Drawing.Point(12, 41);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.TabIndex = 2;
			this.labelPassword.Text = "Password:";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(120, 38);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.Size = new System.Drawing.Size(190, 20);
			this.textBoxPassword.TabIndex = 3;
			this.textBoxPassword.UseSystemPasswordChar = true;
			// 
			// labelConfirmPassword
			// 
			this.labelConfirmPassword.AutoSize = true;
			this.labelConfirmPassword.Location = new System.Drawing.Point(12, 67);
			this.labelConfirmPassword.Name = "labelConfirmPassword";
			this.labelConfirmPassword.TabIndex = 4;
			this.labelConfirmPassword.Text = "Confirm Password:";
			// 
			// textBoxConfirmPassword
			// 
			this.textBoxConfirmPassword.Location = new System.Drawing.Point(120, 64);
			this.textBoxConfirmPassword.Name = "textBoxConfirmPassword";
			this.textBoxConfirmPassword.Size = new System.Drawing.Size(190, 20);
			this.textBoxConfirmPassword.TabIndex = 5;
			this.textBoxConfirmPassword.UseSystemPasswordChar = true;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(154, 97);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(235, 97);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "Cancel";
			// 
			// PasswordForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(322, 132);
			this.Controls.Add(this.labelUserName);
			this.Controls.Add(this.textBoxUserName);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.labelConfirmPassword);
			this.Controls.Add(this.textBoxConfirmPassword);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PasswordForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
