/*
 * Dialog that edits one of two filter strings on the parent form, chosen by the websites flag. The
 * current filter is shown on open and is written back only when OK is clicked.
 */
using System;
using System.Windows.Forms;

namespace usb_cubby
{
	public class FilterText : System.Windows.Forms.Form
	{
		private cubby parent;
		private bool websites;

		private System.Windows.Forms.Label labelFilter;
		private System.Windows.Forms.TextBox textBoxFilter;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		// websites: the filter of the Login Info tab (true) or of the contacts tab (false)
		public FilterText(cubby parent, bool websites)
		{
			this.parent = parent;
			this.websites = websites;
			InitializeComponent();
			this.textBoxFilter.Text = websites ? parent.webSiteFilter : parent.addressFilter;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Cancel skips this handler, so the previous filter stays, as the contacts filter test
			// checks.
			if ( this.websites )
				this.parent.webSiteFilter = this.textBoxFilter.Text;
			else
				this.parent.addressFilter = this.textBoxFilter.Text;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelFilter = new System.Windows.Forms.Label();
			this.textBoxFilter = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelFilter
			// 
			this.labelFilter.AutoSize = true;
			this.labelFilter.Location = new System.Drawing.Point(12, 15);
			this.labelFilter.Name = "labelFilter";
			this.labelFilter.TabIndex = 0;
			this.labelFilter.Text = "Filter:";
			// 
			// textBoxFilter
			// 
			this.textBoxFilter.Location = new System.Drawing.Point(60, 12);
			this.textBoxFilter.Name = "textBoxFilter";
			this.textBoxFilter.Size = new System.Drawing.Size(210, 20);
			this.textBoxFilter.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(114, 45);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(195, 45);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// FilterText
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(282, 80);
			this.Controls.Add(this.labelFilter);
			this.Controls.Add(this.textBoxFilter);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FilterText";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Filter";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
