/*
 * Dialog for adding a contact to, or editing one in, the parent form's addressItemList. The
 * constructor copies the chosen item's six fields into the text boxes, and OK copies all six boxes
 * back, so fields the user left alone are written back unchanged. Because buttonOK carries
 * DialogResult.OK, the form closes right after its Click handler; Cancel closes without touching
 * the list.
 */
using System;
using System.Windows.Forms;

namespace usb_cubby
{
	public class AddEditAddress : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owner of addressItemList; read when the dialog opens and written when OK is clicked.
		/// </summary>
		private cubby parent;
		private int index;

		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelPhone;
		private System.Windows.Forms.TextBox textBoxPhone;
		private System.Windows.Forms.Label labelCell;
		private System.Windows.Forms.TextBox textBoxCell;
		private System.Windows.Forms.Label labelEmail;
		private System.Windows.Forms.TextBox textBoxEmail;
		private System.Windows.Forms.Label labelAddress;
		private System.Windows.Forms.TextBox textBoxAddress;
		private System.Windows.Forms.Label labelComment;
		private System.Windows.Forms.TextBox textBoxComment;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		// index: the item of parent.addressItemList to edit, or -1 for a new one
		public AddEditAddress(cubby parent, int index)
		{
			this.parent = parent;
			this.index = index;
			// Must run before the fields are filled, since it creates the text boxes.
			InitializeComponent();
			if ( index >= 0 )
			{
				PhoneEmailAddress item = parent.addressItemList[index];
				this.textBoxName.Text = item.Name;
				this.textBoxPhone.Text = item.Phone;
				this.textBoxCell.Text = item.Cell;
				this.textBoxEmail.Text = item.Email;
				this.textBoxAddress.Text = item.Address;
				this.textBoxComment.Text = item.Comment;
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// An existing item is the list's own object, so setting its fields edits the list in
			// place.
			PhoneEmailAddress item = ( this.index >= 0 ) ? this.parent.addressItemList[this.index] : new PhoneEmailAddress();
			item.Name = this.textBoxName.Text;
			item.Phone = this.textBoxPhone.Text;
			item.Cell = this.textBoxCell.Text;
			item.Email = this.textBoxEmail.Text;
			item.Address = this.textBoxAddress.Text;
			item.Comment = this.textBoxComment.Text;
			// Only a new item is appended; an edited one is already in the list.
			if ( this.index < 0 )
				this.parent.addressItemList.Add(item);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelPhone = new System.Windows.Forms.Label();
			this.textBoxPhone = new System.Windows.Forms.TextBox();
			this.labelCell = new System.Windows.Forms.Label();
			this.textBoxCell = new System.Windows.Forms.TextBox();
			this.labelEmail = new System.Windows.Forms.Label();
			this.textBoxEmail = new System.Windows.Forms.TextBox();
			this.labelAddress = new System.Windows.Forms.Label();
			this.textBoxAddress = new System.Windows.Forms.TextBox();
			this.labelComment = new System.Windows.Forms.Label();
			this.textBoxComment = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.Location = new System.Drawing.Point(12, 15);
			this.labelName.Name = "labelName";
			this.labelName.TabIndex = 0;
			this.labelName.Text = "Name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(90, 12);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(260, 20);
			this.textBoxName.TabIndex = 1;
			// 
			// labelPhone
			// 
			this.labelPhone.AutoSize = true;
			this.labelPhone.Location = new System.Drawing.Point(12, 41);
			this.labelPhone.Name = "labelPhone";
			this.labelPhone.TabIndex = 2;
			this.labelPhone.Text = "Phone:";
			// 
			// textBoxPhone
			// 
			this.textBoxPhone.Location = new System.Drawing.Point(90, 38);
			this.textBoxPhone.Name = "textBoxPhone";
			this.textBoxPhone.Size = new System.Drawing.Size(260, 20);
			this.textBoxPhone.TabIndex = 3;
			// 
			// labelCell
			// 
			this.labelCell.AutoSize = true;
			this.labelCell.Location = new System.Drawing.Point(12, 67);
			this.labelCell.Name = "labelCell";
			this.labelCell.TabIndex = 4;
			this.labelCell.Text = "Cell:";
			// 
			// textBoxCell
			// 
			this.textBoxCell.Location = new System.Drawing.Point(90, 64);
			this.textBoxCell.Name = "textBoxCell";
			this.textBoxCell.Size = new System.Drawing.Size(260, 20);
			this.textBoxCell.TabIndex = 5;
			// 
			// labelEmail
			// 
			this.labelEmail.AutoSize = true;
			this.labelEmail.Location = new System.Drawing.Point(12, 93);
			this.labelEmail.Name = "labelEmail";
			this.labelEmail.TabIndex = 6;
			this.labelEmail.Text = "E-mail:";
			// 
			// textBoxEmail
			// 
			this.textBoxEmail.Location = new System.Drawing.Point(90, 90);
			this.textBoxEmail.Name = "textBoxEmail";
			this.textBoxEmail.Size = new System.Drawing.Size(260, 20);
			this.textBoxEmail.TabIndex = 7;
			// 
			// labelAddress
			// 
			this.labelAddress.AutoSize = true;
			this.labelAddress.Location = new System.Drawing.Point(12, 119);
			this.labelAddress.Name = "labelAddress";
			this.labelAddress.TabIndex = 8;
			this.labelAddress.Text = "Address:";
			// 
			// textBoxAddress
			// 
			this.textBoxAddress.Location = new System.Drawing.Point(90, 116);
			this.textBoxAddress.Name = "textBoxAddress";
			this.textBoxAddress.Size = new System.Drawing.Size(260, 20);
			this.textBoxAddress.TabIndex = 9;
			// 
			// labelComment
			// 
			this.labelComment.AutoSize = true;
			this.labelComment.Location = new System.Drawing.Point(12, 145);
			this.labelComment.Name = "labelComment";
			this.labelComment.TabIndex = 10;
			this.labelComment.Text = "Comment:";
			// 
			// textBoxComment
			// 
			this.textBoxComment.AcceptsReturn = true;
			this.textBoxComment.Location = new System.Drawing.Point(90, 142);
			this.textBoxComment.Multiline = true;
			this.textBoxComment.Name = "textBoxComment";
			this.textBoxComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxComment.Size = new System.Drawing.Size(260, 60);
			this.textBoxComment.TabIndex = 11;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(194, 215);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 12;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(275, 215);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 13;
			this.buttonCancel.Text = "Cancel";
			// 
			// AddEditAddress
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(362, 250);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelPhone);
			this.Controls.Add(this.textBoxPhone);
			this.Controls.Add(this.labelCell);
			this.Controls.Add(this.textBoxCell);
			this.Controls.Add(this.labelEmail);
			this.Controls.Add(this.textBoxEmail);
			this.Controls.Add(this.labelAddress);
			this.Controls.Add(this.textBoxAddress);
			this.Controls.Add(this.labelComment);
			this.Controls.Add(this.textBoxComment);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddEditAddress";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
