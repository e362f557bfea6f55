/*
 * Edits the default settings held by a Mailer. The constructor copies the mailer's recipients,
 * subject, body, quality and zip flag into the controls. Recipient lists are then changed on
 * mailer.To and mailer.Cc at once, with each list box row mirroring the list entry at the same
 * position. Subject, body, the quality number and the zip flag are written back only when OK is
 * clicked. Image quality is kept in the mailer as ten times the number shown in the box.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using Win32Mapi;
using DigitalPhotoUtilities;

namespace DigitalPhotoUtilities
{
	public class MailEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button toButton;
		private System.Windows.Forms.Button ccButton;
		private System.Windows.Forms.TextBox subjectBox;
		private System.Windows.Forms.RichTextBox bodyBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox toBox;
		private System.Windows.Forms.ListBox ccBox;
		private System.Windows.Forms.MenuItem deleteMenu;
		private System.Windows.Forms.ContextMenu toMenu;
		private System.Windows.Forms.ContextMenu ccMenu;
		private System.Windows.Forms.MenuItem deleteCcItem;
		private System.Windows.Forms.MenuItem removeAllMenu;
		private System.Windows.Forms.MenuItem removeAllCcMenu;
		private System.Windows.Forms.Button toAddressButton;
		private System.Windows.Forms.Button ccAddressButton;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton setQualityButton;
		private System.Windows.Forms.RadioButton originalQualityButton;
		private System.Windows.Forms.TextBox imageQualityBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox zipBox;
		private System.Windows.Forms.Button helpButton;

		/// <summary>
		/// Matches the signature of Form.ShowDialog() so the dialog can be shown through
		/// Control.Invoke on the main window's thread.
		/// </summary>
		private delegate DialogResult showDelegate();

		/// <summary>
		/// To and Cc are changed in place by the address handlers; the other fields change in
		/// stuffObject and the quality radio handlers.
		/// </summary>
		private Mailer mailer;

		public MailEditor(Mailer emailer)
		{
			InitializeComponent();
			this.mailer = emailer;
			unstuffObject(mailer);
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MailEditor));
			this.label1 = new System.Windows.Forms.Label();
			this.toButton = new System.Windows.Forms.Button();
			this.ccButton = new System.Windows.Forms.Button();
			this.subjectBox = new System.Windows.Forms.TextBox();
			this.bodyBox = new System.Windows.Forms.RichTextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.toBox = new System.Windows.Forms.ListBox();
			this.toMenu = new System.Windows.Forms.ContextMenu();
			this.deleteMenu = new System.Windows.Forms.MenuItem();
			this.removeAllMenu = new System.Windows.Forms.MenuItem();
			this.ccBox = new System.Windows.Forms.ListBox();
			this.ccMenu = new System.Windows.Forms.ContextMenu();
			this.deleteCcItem = new System.Windows.Forms.MenuItem();
			this.removeAllCcMenu = new System.Windows.Forms.MenuItem();
			this.toAddressButton = new System.Windows.Forms.Button();
			this.ccAddressButton = new System.Windows.Forms.Button();
			this.imageQualityBox = new System.Windows.Forms.TextBox();
			this.zipBox = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.setQualityButton = new System.Windows.Forms.RadioButton();
			this.originalQualityButton = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.helpButton = new System.Windows.Forms.Button();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font("Trebuchet MS", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(642, 32);
			this.label1.TabIndex = 1;
			this.label1.Text = "digital photo utilities mail editor";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// toButton
			// 
			this.toButton.Location = new System.Drawing.Point(8, 72);
			this.toButton.Name = "toButton";
			this.toButton.Size = new System.Drawing.Size(88, 24);
			this.toButton.TabIndex = 5;
			this.toButton.Text = "To...";
			this.toolTip1.SetToolTip(this.toButton, "Click here to bring up your addressbook");
			this.toButton.Click += new System.EventHandler(this.toButton_Click);
			// 
			// ccButton
			// 
			this.ccButton.Location = new System.Drawing.Point(336, 72);
			this.ccButton.Name = "ccButton";
			this.ccButton.Size = new System.Drawing.Size(88, 24);
			this.ccButton.TabIndex = 6;
			this.ccButton.Text = "cc...";
			this.toolTip1.SetToolTip(this.ccButton, "Click here to bring up your address book");
			this.ccButton.Click += new System.EventHandler(this.ccButton_Click);
			// 
			// subjectBox
			// 
			this.subjectBox.Location = new System.Drawing.Point(104, 208);
			this.subjectBox.Name = "subjectBox";
			this.subjectBox.Size = new System.Drawing.Size(416, 20);
			this.subjectBox.TabIndex = 7;
			this.subjectBox.Text = "Here is a picture for you!";
			this.toolTip1.SetToolTip(this.subjectBox, "Enter the default email subject here");
			// 
			// bodyBox
			// 
			this.bodyBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bodyBox.Location = new System.Drawing.Point(0, 256);
			this.bodyBox.Name = "bodyBox";
			this.bodyBox.Size = new System.Drawing.Size(642, 128);
			this.bodyBox.TabIndex = 8;
			this.bodyBox.Text = "Here is a picture for you.  I sent it using Digital Photo Utilities.";
			this.toolTip1.SetToolTip(this.bodyBox, "Enter the default email content here");
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(536, 208);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(96, 40);
			this.okButton.TabIndex = 9;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 208);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 23);
			this.label2.TabIndex = 10;
			this.label2.Text = "Subject";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(40, 40);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(560, 16);
			this.label4.TabIndex = 12;
			this.label4.Text = "Set default values for your email (if any).";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// toBox
			// 
			this.toBox.ContextMenu = this.toMenu;
			this.toBox.Location = new System.Drawing.Point(104, 72);
			this.toBox.Name = "toBox";
			this.toBox.Size = new System.Drawing.Size(200, 69);
			this.toBox.TabIndex = 13;
			this.toolTip1.SetToolTip(this.toBox, "This is a list of addresses to send the image(s) to.  Right click to delete.");
			// 
			// toMenu
			// 
			this.toMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.deleteMenu,
																				   this.removeAllMenu});
			// 
			// deleteMenu
			// 
			this.deleteMenu.Index = 0;
			this.deleteMenu.Text = "Remove Selected Address";
			this.deleteMenu.Click += new System.EventHandler(this.deleteMenu_Click);
			// 
			// removeAllMenu
			// 
			this.removeAllMenu.Index = 1;
			this.removeAllMenu.Text = "Remove All";
			this.removeAllMenu.Click += new System.EventHandler(this.removeAllMenu_Click);
			// 
			// ccBox
			// 
			this.ccBox.ContextMenu = this.ccMenu;
			this.ccBox.Location = new System.Drawing.Point(432, 72);
			this.ccBox.Name = "ccBox";
			this.ccBox.Size = new System.Drawing.Size(200, 69);
			this.ccBox.TabIndex = 14;
			this.toolTip1.SetToolTip(this.ccBox, "This is a list of addresses to carbon copy  the image(s) to.  Right click to dele" +
				"te.");
			// 
			// ccMenu
			// 
			this.ccMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.deleteCcItem,
																				   this.removeAllCcMenu});
			// 
			// deleteCcItem
			// 
			this.deleteCcItem.Index = 0;
			this.deleteCcItem.Text = "Remove Selected Address";
			this.deleteCcItem.Click += new System.EventHandler(this.deleteCcItem_Click);
			// 
			// removeAllCcMenu
			// 
			this.removeAllCcMenu.Index = 1;
			this.removeAllCcMenu.Text = "Remove All";
			this.removeAllCcMenu.Click += new System.EventHandler(this.removeAllCcMenu_Click);
			// 
			// toAddressButton
			// 
			this.toAddressButton.Location = new System.Drawing.Point(8, 104);
			this.toAddressButton.Name = "toAddressButton";
			this.toAddressButton.Size = new System.Drawing.Size(88, 24);
			this.toAddressButton.TabIndex = 15;
			this.toAddressButton.Text = "Address book";
			this.toolTip1.SetToolTip(this.toAddressButton, "Click here to bring up your addressbook");
			this.toAddressButton.Click += new System.EventHandler(this.toAddressButton_Click);
			// 
			// ccAddressButton
			// 
			this.ccAddressButton.Location = new System.Drawing.Point(336, 104);
			this.ccAddressButton.Name = "ccAddressButton";
			this.ccAddressButton.Size = new System.Drawing.Size(88, 24);
			this.ccAddressButton.TabIndex = 16;
			this.ccAddressButton.Text = "Address book";
			this.toolTip1.SetToolTip(this.ccAddressButton, "Click here to bring up your address book");
			this.ccAddressButton.Click += new System.EventHandler(this.ccAddressButton_Click);
			// 
			// imageQualityBox
			// 
			this.imageQualityBox.BackColor = System.Drawing.SystemColors.Window;
			this.imageQualityBox.Enabled = false;
			this.imageQualityBox.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imageQualityBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.imageQualityBox.Location = new System.Drawing.Point(280, 16);
			this.imageQualityBox.MaxLength = 2;
			this.imageQualityBox.Name = "imageQualityBox";
			this.imageQualityBox.Size = new System.Drawing.Size(24, 20);
			this.imageQualityBox.TabIndex = 31;
			this.imageQualityBox.Text = "8";
			this.toolTip1.SetToolTip(this.imageQualityBox, "A value from 0 to 12.  A higher value gives higher quality and larger file size. " +
				" A smaller number gives a smaller file size and poorer image quality.");
			this.imageQualityBox.TextChanged += new System.EventHandler(this.imageQualityBox_TextChanged);
			// 
			// zipBox
			// 
			this.zipBox.Location = new System.Drawing.Point(440, 160);
			this.zipBox.Name = "zipBox";
			this.zipBox.Size = new System.Drawing.Size(104, 40);
			this.zipBox.TabIndex = 37;
			this.zipBox.Text = "Create a single Zip FIle";
			this.toolTip1.SetToolTip(this.zipBox, "This will create a single file attachment  of multiple images.  Some mailers lik" +
				"e AOL have trouble handling multiple attachments so this can be useful when send" +
				"ing to AOL.  On the other hand it requires an extra step to unzip the pictures a" +
				"t the other end.");
			this.zipBox.Visible = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.setQualityButton,
																				   this.originalQualityButton,
																				   this.imageQualityBox});
			this.groupBox2.Location = new System.Drawing.Point(104, 152);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(320, 48);
			this.groupBox2.TabIndex = 35;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Quality";
			// 
			// setQualityButton
			// 
			this.setQualityButton.Location = new System.Drawing.Point(168, 16);
			this.setQualityButton.Name = "setQualityButton";
			this.setQualityButton.Size = new System.Drawing.Size(112, 24);
			this.setQualityButton.TabIndex = 34;
			this.setQualityButton.Text = "Set Image Quality";
			this.setQualityButton.CheckedChanged += new System.EventHandler(this.setQualityButton_CheckedChanged);
			// 
			// originalQualityButton
			// 
			this.originalQualityButton.Checked = true;
			this.originalQualityButton.Location = new System.Drawing.Point(16, 16);
			this.originalQualityButton.Name = "originalQualityButton";
			this.originalQualityButton.Size = new System.Drawing.Size(144, 24);
			this.originalQualityButton.TabIndex = 33;
			this.originalQualityButton.TabStop = true;
			this.originalQualityButton.Text = "Original Quality Setting";
			this.originalQualityButton.CheckedChanged += new System.EventHandler(this.originalQualityButton_CheckedChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 168);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 32);
			this.label3.TabIndex = 36;
			this.label3.Text = "Image Compression";
			// 
			// helpButton
			// 
			this.helpButton.Location = new System.Drawing.Point(536, 168);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(96, 23);
			this.helpButton.TabIndex = 38;
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// MailEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.ClientSize = new System.Drawing.Size(642, 384);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.helpButton,
																		  this.okButton,
																		  this.zipBox,
																		  this.label3,
																		  this.groupBox2,
																		  this.ccAddressButton,
																		  this.toAddressButton,
																		  this.ccBox,
																		  this.toBox,
																		  this.label4,
																		  this.label2,
																		  this.bodyBox,
																		  this.subjectBox,
																		  this.ccButton,
																		  this.toButton,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MailEditor";
			this.ShowInTaskbar = false;
			this.Text = "MailEditor";
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Integer division turns ImageQuality 80 into "8", and 85 also into "8". Setting the box
		/// text fires imageQualityBox_TextChanged, which checks the value.
		/// </summary>
		private void unstuffObject(Mailer emailer)
		{
			stuffListBox(emailer.To, toBox);
			stuffListBox(emailer.Cc, ccBox);
			subjectBox.Text = emailer.Subject;
			bodyBox.Text = emailer.Body;
			imageQualityBox.Text = "" + emailer.ImageQuality / 10;
			if ( emailer.OriginalQuality )
			{
				originalQualityButton.Checked = true;
				imageQualityBox.Enabled = false;
			}
			else
			{
				setQualityButton.Checked = true;
				imageQualityBox.Enabled = true;
			}

			zipBox.Checked = emailer.ZipFiles;
		}

		/// <summary>
		/// A non-numeric quality text leaves ImageQuality as it was; "7" stores 70.
		/// </summary>
		private void stuffObject(Mailer emailer)
		{
			emailer.Subject = subjectBox.Text;
			emailer.Body = bodyBox.Text;
			int quality;
			if ( int.TryParse(imageQualityBox.Text, out quality) )
				emailer.ImageQuality = quality * 10;
			emailer.OriginalQuality = originalQualityButton.Checked;
			emailer.ZipFiles = zipBox.Checked;
		}

		/// <summary>
		/// Adds only each Name, in list order, so row i matches entry i; a null list leaves the box
		/// unchanged.
		/// </summary>
		private void stuffListBox(ArrayList list, ListBox box)
		{
			if ( list == null ) return;

			foreach ( Mapi.EmailAddress addr in list )
			{
				box.Items.Add(addr.Name);
			}
		}	

		private void toButton_Click(object sender, System.EventArgs e)
		{
			AddressEntry addrEntry = new AddressEntry();

			DialogResult addrResult;

			// When the main window needs marshalling, the dialog is shown on its thread with no
			// owner; otherwise it is shown modal to this editor.
			if ( Mailer.DPUContext.MainWindow.InvokeRequired )
				addrResult = (DialogResult)Mailer.DPUContext.MainWindow.Invoke(new showDelegate(addrEntry.ShowDialog));
			else
				addrResult = addrEntry.ShowDialog(this);

			// Appends to mailer.To and toBox together, keeping rows and list entries at matching
			// positions.
			if ( addrResult == DialogResult.OK )
				foreach ( Mapi.EmailAddress addr in addrEntry.Addresses )
				{
					mailer.To.Add(addr);
					toBox.Items.Add(addr.Name);
				}
			addrEntry.Dispose();
		}

		private void toAddressButton_Click(object sender, System.EventArgs e)
		{
			// Logs on with this form's handle before opening the address book; a null result adds
			// nothing.
			mailer.MapiObj.Logon(this.Handle);
			ArrayList addrs = mailer.MapiObj.MultiAddress(null);

			if ( addrs != null )
			{
				foreach ( Mapi.EmailAddress addr in addrs )
				{
					mailer.To.Add(addr);
					toBox.Items.Add(addr.Name);
				}
			}
		}

		/// <summary>
		/// Same flow as toButton_Click, but the result goes to mailer.Cc and ccBox.
		/// </summary>
		private void ccButton_Click(object sender, System.EventArgs e)
		{
			AddressEntry addrEntry = new AddressEntry();
			DialogResult addrResult;

			if ( Mailer.DPUContext.MainWindow.InvokeRequired )
				addrResult = (DialogResult)Mailer.DPUContext.MainWindow.Invoke(new showDelegate(addrEntry.ShowDialog));
			else
				addrResult = addrEntry.ShowDialog(this);

			if ( addrResult == DialogResult.OK )
				foreach ( Mapi.EmailAddress addr in addrEntry.Addresses )
				{
					mailer.Cc.Add(addr);
					ccBox.Items.Add(addr.Name);
				}
			addrEntry.Dispose();
		}

		private void ccAddressButton_Click(object sender, System.EventArgs e)
		{
			mailer.MapiObj.Logon(this.Handle);
			ArrayList addrs = mailer.MapiObj.MultiAddress(null);

			if ( addrs != null )
			{
				foreach ( Mapi.EmailAddress addr in addrs )
				{
					mailer.Cc.Add(addr);
					ccBox.Items.Add(addr.Name);
				}
			}
		}

		/// <summary>
		/// Runs before the form closes with DialogResult.OK.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			stuffObject(mailer);
		}

		/// <summary>
		/// Counts item down while walking the list and removes the entry where it reaches zero. For
		/// item 2, it takes the third entry. It returns at once, since the foreach enumerator would
		/// throw if it went on after the list changed. An index past the end removes nothing.
		/// </summary>
		private void deleteItem(ArrayList list, int item)
		{
			if ( list == null ) return;

			foreach ( Mapi.EmailAddress addr in list )
				if ( item-- == 0 ) 
				{
					list.Remove(addr);
					return;
				}
		}	

		private void deleteMenu_Click(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 when no row is chosen.
			if ( toBox.SelectedIndex < 0 ) return;

			// The list entry goes first, using the same index, then the matching row.
			deleteItem(mailer.To, toBox.SelectedIndex);
			toBox.Items.RemoveAt(toBox.SelectedIndex);
		}

		/// <summary>
		/// Gives the mailer a new empty list rather than clearing the old one.
		/// </summary>
		private void removeAllMenu_Click(object sender, System.EventArgs e)
		{
			toBox.Items.Clear();
			mailer.To = new ArrayList();
		}

		private void deleteCcItem_Click(object sender, System.EventArgs e)
		{
			if ( ccBox.SelectedIndex < 0 ) return;

			deleteItem(mailer.Cc, ccBox.SelectedIndex);
			ccBox.Items.RemoveAt(ccBox.SelectedIndex);
		}

		private void removeAllCcMenu_Click(object sender, System.EventArgs e)
		{
			ccBox.Items.Clear();
			mailer.Cc = new ArrayList();
		}

		private void setQualityButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// OriginalQuality is written here at once, not deferred to OK.
			imageQualityBox.Enabled = true;
			mailer.OriginalQuality = false;
		}

		private void originalQualityButton_CheckedChanged(object sender, System.EventArgs e)
		{
			imageQualityBox.Enabled = false;
			mailer.OriginalQuality = true;
		}

		/// <summary>
		/// Opens the help page with the system's default handler; on Mono this goes through
		/// xdg-open with the address quoted.
		/// </summary>
		private void helpButton_Click(object sender, System.EventArgs e)
		{
			string address = "http://www.photohelp.example/DPU/operation/mailer.htm";
			if (Type.GetType("Mono.Runtime") != null) Process.Start("xdg-open", "\"" + address + "\""); // Mono hands no address to the desktop's opener.
			else Process.Start(address);
		}

		/// <summary>
		/// Accepts 1 to 10, and also empty text so the user can retype. Anything else shows a
		/// message and restores mailer.ImageQuality / 10. For example, "11" with ImageQuality 80
		/// goes back to "8". Setting Text here runs this handler again on the restored value.
		/// </summary>
		private void imageQualityBox_TextChanged(object sender, System.EventArgs e)
		{
			bool error = false;
			try
			{
				int iQuality = int.Parse(imageQualityBox.Text);
				if ( iQuality > 10 || iQuality < 1 )
					error = true;
			}
			catch
			{
				if ( imageQualityBox.Text != "" )
					error = true;
			}
			if ( error )
			{
				MessageBox.Show("Must be a numeric value between 1 and 10", "Illegal value");
				imageQualityBox.Text = "" + mailer.ImageQuality / 10;
			}
		}
	}
}
