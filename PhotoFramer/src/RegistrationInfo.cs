/*
 * Modal dialog that lists the fields of a Registration one per line in a single label, closed by
 * its OK button or Enter.
 */
namespace PhotoFramer
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Shows the details of the installed key.
	/// </summary>
	public class RegistrationInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label infoLabel;
		private System.Windows.Forms.Button okButton;

		public RegistrationInfo(PhotoFramer.Registration user)
		{
			InitializeComponent();
			// String concatenation shows null fields as empty text and formats every other field
			// with its own ToString.
			infoLabel.Text = "Name: " + user.Name +
				"\r\nEmail: " + user.Email +
				"\r\nProduct: " + user.Product +
				"\r\nVersion: " + user.Version +
				"\r\nDate: " + user.Date +
				"\r\nExpires: " + user.Expiration +
				"\r\nAccess class: " + user.AccessClass;
		}

		private void InitializeComponent()
		{
			this.infoLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// infoLabel
			// 
			this.infoLabel.Location = new System.Drawing.Point(16, 16);
			this.infoLabel.Name = "infoLabel";
			this.infoLabel.Size = new System.Drawing.Size(336, 120);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(144, 144);
			this.okButton.Name = "okButton";
			this.okButton.Text = "OK";
			// 
			// RegistrationInfo
			// 
			this.AcceptButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(368, 180);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.infoLabel, this.okButton });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegistrationInfo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Registration Information";
			this.ResumeLayout(false);
		}
	}
}
