/*
 * Modal about box that fills its two labels with the application's product name and version when
 * built; its OK button, also bound to Enter, closes it with DialogResult.OK.
 */
namespace PhotoFramer
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Shows the product name and version.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label productLabel;
		private System.Windows.Forms.Label versionLabel;
		private System.Windows.Forms.Button okButton;

		public About()
		{
			InitializeComponent();
			// The labels exist only after InitializeComponent has run, so their text is set after
			// it.
			productLabel.Text = Application.ProductName;
			versionLabel.Text = "Version " + Application.ProductVersion;
		}

		private void InitializeComponent()
		{
			this.productLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// productLabel
			// 
			this.productLabel.Font = new System.Drawing.Font(this.Font.FontFamily, 14F, System.Drawing.FontStyle.Bold);
			this.productLabel.Location = new System.Drawing.Point(16, 16);
			this.productLabel.Name = "productLabel";
			this.productLabel.Size = new System.Drawing.Size(256, 28);
			// 
			// versionLabel
			// 
			this.versionLabel.Location = new System.Drawing.Point(16, 52);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(256, 20);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(104, 84);
			this.okButton.Name = "okButton";
			this.okButton.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(288, 120);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.productLabel, this.versionLabel, this.okButton });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About PhotoFramer";
			this.ResumeLayout(false);
		}
	}
}
