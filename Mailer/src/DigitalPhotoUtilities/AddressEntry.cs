/*
 * Collects email addresses typed as one comma-separated line. When OK is clicked, the handler cuts
 * the text at each comma, trims each piece and wraps every non-blank piece as a Mapi.EmailAddress
 * whose second argument is the piece prefixed with "smtp:". It appends these to Addresses, which
 * the caller reads after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Win32Mapi;
using DigitalPhotoUtilities;

namespace DigitalPhotoUtilities
{
	public class AddressEntry : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.TextBox addressBox;
		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.ToolTip toolTip1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Starts empty in the constructor and is only appended to, by okButton_Click; nothing in
		/// this form clears it.
		/// </summary>
		public ArrayList Addresses;

		public AddressEntry()
		{
			InitializeComponent();
			Addresses = new ArrayList();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddressEntry));
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.addressBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(344, 96);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(240, 96);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "Cancel";
			// 
			// addressBox
			// 
			this.addressBox.Location = new System.Drawing.Point(24, 56);
			this.addressBox.Name = "addressBox";
			this.addressBox.Size = new System.Drawing.Size(400, 20);
			this.addressBox.TabIndex = 0;
			this.addressBox.Text = "";
			this.toolTip1.SetToolTip(this.addressBox, "Enter email addresses (name@address.com) separated by commas");
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(144, 23);
			this.label1.TabIndex = 3;
			this.label1.Text = "Enter email addesses";
			// 
			// AddressEntry
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(450, 136);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.addressBox,
																		  this.label1,
																		  this.cancelButton,
																		  this.okButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AddressEntry";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Email Address Entry";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// okButton carries DialogResult.OK, so this handler runs and fills Addresses before
		/// ShowDialog returns to the caller.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			int startPos = 0;
			int findPos = 0;
			String baseString = addressBox.Text;
			findPos = baseString.IndexOf(',');
			while ( findPos != -1 )
			{
				String addr = baseString.Substring(startPos, findPos - startPos).Trim();
				Mapi.EmailAddress entry = new Mapi.EmailAddress(addr, "smtp:" + addr);
				if ( addr.Length > 0 ) Addresses.Add(entry);
				startPos = findPos + 1;

				findPos = baseString.IndexOf(',', startPos);
			}

			// Text after the last comma, or the whole text when there is no comma. A blank piece
			// (a doubled or trailing comma) adds nothing.
			if ( baseString.Substring(startPos).Trim().Length > 0 )
			{
				String addr = baseString.Substring(startPos).Trim();
				Mapi.EmailAddress entry = new Mapi.EmailAddress(addr, "smtp:" + addr);
				Addresses.Add(entry);
			}
		}
	}
}
