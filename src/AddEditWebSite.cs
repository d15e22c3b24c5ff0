/*
 * Dialog for adding or editing one SiteItem in the parent form's siteItemList. On open, the chosen
 * item's fields are loaded into the boxes; on OK, all three are copied back, and then
 * DialogResult.OK closes the form.
 */
using System;
using System.Windows.Forms;

namespace usb_cubby
{
	public class AddEditWebSite : System.Windows.Forms.Form
	{
		private cubby parent;
		private int index;

		private System.Windows.Forms.Label labelSite;
		private System.Windows.Forms.TextBox textBoxSite;
		private System.Windows.Forms.Label labelUserName;
		private System.Windows.Forms.TextBox textBoxUserName;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		// index: the item of parent.siteItemList to edit, or -1 for a new one
		public AddEditWebSite(cubby parent, int index)
		{
			this.parent = parent;
			this.index = index;
			InitializeComponent();
			// A negative index leaves all boxes empty for a new site; otherwise it must be a valid
			// position in siteItemList.
			if ( index >= 0 )
			{
				SiteItem item = parent.siteItemList[index];
				this.textBoxSite.Text = item.Site;
				this.textBoxUserName.Text = item.UserName;
				this.textBoxPassword.Text = item.Password;
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// An existing item is edited in place, since the list hands back its own object.
			SiteItem item = ( this.index >= 0 ) ? this.parent.siteItemList[this.index] : new SiteItem();
			item.Site = this.textBoxSite.Text;
			item.UserName = this.textBoxUserName.Text;
			item.Password = this.textBoxPassword.Text;
			// Only a new item is appended.
			if ( this.index < 0 )
				this.parent.siteItemList.Add(item);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelSite = new System.Windows.Forms.Label();
			this.textBoxSite = new System.Windows.Forms.TextBox();
			this.labelUserName = new System.Windows.Forms.Label();
			this.textBoxUserName = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelSite
			// 
			this.labelSite.AutoSize = true;
			this.labelSite.Location = new System.Drawing.Point(12, 15);
			this.labelSite.Name = "labelSite";
			this.labelSite.TabIndex = 0;
			this.labelSite.Text = "Website:";
			// 
			// textBoxSite
			// 
			this.textBoxSite.Location = new System.Drawing.Point(90, 12);
			this.textBoxSite.Name = "textBoxSite";
			this.textBoxSite.Size = new System.Drawing.Size(260, 20);
			this.textBoxSite.TabIndex = 1;
			// 
			// labelUserName
			// 
			this.labelUserName.AutoSize = true;
			this.labelUserName.Location = new System.Drawing.Point(12, 41);
			this.labelUserName.Name = "labelUserName";
			this.labelUserName.TabIndex = 2;
			this.labelUserName.Text = "User Name:";
			// 
			// textBoxUserName
			// 
			this.textBoxUserName.Location = new System.Drawing.Point(90, 38);
			this.textBoxUserName.Name = "textBoxUserName";
			this.textBoxUserName.Size = new System.Drawing.Size(260, 20);
			this.textBoxUserName.TabIndex = 3;
			// 
			// labelPassword
			// 
			this.labelPassword.AutoSize = true;
			this.labelPassword.Location = new System.Drawing.Point(12, 67);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.TabIndex = 4;
			this.labelPassword.Text = "Password:";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(90, 64);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.Size = new System.Drawing.Size(260, 20);
			this.textBoxPassword.TabIndex = 5;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(194, 97);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(275, 97);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "Cancel";
			// 
			// AddEditWebSite
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(362, 132);
			this.Controls.Add(this.labelSite);
			this.Controls.Add(this.textBoxSite);
			this.Controls.Add(this.labelUserName);
			this.Controls.Add(this.textBoxUserName);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddEditWebSite";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
