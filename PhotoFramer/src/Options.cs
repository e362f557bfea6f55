/*
 * Edits PhotoFramer's settings. The constructor copies the current values from the main form and
 * the registry into the controls. Clicking OK copies them back onto the main form and writes them
 * to the user's application-data registry key. Cancel stores nothing, because only okButton_Click
 * writes values. The automatic-update choice lives only in the registry, as the text "automatic"
 * or "manual".
 */
namespace PhotoFramer
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Edits the settings that PhotoFramer reads back from the registry at start.
	/// </summary>
	public class Options : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox querySaveSizeBox;
		private System.Windows.Forms.CheckBox queryEmailSizeBox;
		private System.Windows.Forms.CheckBox queryPrintSizeBox;
		private System.Windows.Forms.CheckBox downsampleBox;
		private System.Windows.Forms.CheckBox autoUpdateBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox saveQualityBox;
		private System.Windows.Forms.TextBox emailQualityBox;
		private System.Windows.Forms.TextBox fileNameTagBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// The main form whose fields are read at construction and written on OK.
		/// </summary>
		private PhotoFramer parent;

		public Options(PhotoFramer parent)
		{
			InitializeComponent();
			this.parent = parent;
			querySaveSizeBox.Checked = parent.querySaveSize;
			queryEmailSizeBox.Checked = parent.queryEmailSize;
			queryPrintSizeBox.Checked = parent.queryPrintSize;
			downsampleBox.Checked = parent.Downsample;
			saveQualityBox.Text = parent.SaveQuality.ToString();
			emailQualityBox.Text = parent.EmailQuality.ToString();
			fileNameTagBox.Text = parent.FileNameTag;
			// A missing value counts as automatic, and any stored text other than "automatic"
			// leaves the box unchecked.
			object update = Application.UserAppDataRegistry.GetValue(PhotoFramerInstaller.OnlineUpdateKey);
			autoUpdateBox.Checked = update == null || update.ToString() == "automatic";
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			parent.querySaveSize = querySaveSizeBox.Checked;
			parent.queryEmailSize = queryEmailSizeBox.Checked;
			parent.queryPrintSize = queryPrintSizeBox.Checked;
			parent.Downsample = downsampleBox.Checked;
			// Text that is not a number keeps the old quality.
			int quality;
			// TryParse also rejects empty text and numbers beyond int's range, so "85" stores 85
			// while "" or "high" changes nothing.
			if (int.TryParse(saveQualityBox.Text, out quality)) parent.SaveQuality = quality;
			if (int.TryParse(emailQualityBox.Text, out quality)) parent.EmailQuality = quality;
			parent.FileNameTag = fileNameTagBox.Text;

			// The registry receives the main form's values after the assignments above, so a
			// quality that did not parse is stored again as its previous value.
			Application.UserAppDataRegistry.SetValue("QuerySaveSize", parent.querySaveSize);
			Application.UserAppDataRegistry.SetValue("QueryEmailSize", parent.queryEmailSize);
			Application.UserAppDataRegistry.SetValue("QueryPrintSize", parent.queryPrintSize);
			Application.UserAppDataRegistry.SetValue("Downsample", parent.Downsample);
			Application.UserAppDataRegistry.SetValue("SaveQuality", parent.SaveQuality);
			Application.UserAppDataRegistry.SetValue("EmailQuality", parent.EmailQuality);
			// Stored as a string, to match the "automatic" test the constructor applies when
			// reading it back.
			Application.UserAppDataRegistry.SetValue(PhotoFramerInstaller.OnlineUpdateKey, autoUpdateBox.Checked ? "automatic" : "manual");
		}

		private void InitializeComponent()
		{
			this.querySaveSizeBox = new System.Windows.Forms.CheckBox();
			this.queryEmailSizeBox = new System.Windows.Forms.CheckBox();
			this.queryPrintSizeBox = new System.Windows.Forms.CheckBox();
			this.downsampleBox = new System.Windows.Forms.CheckBox();
			this.autoUpdateBox = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.saveQualityBox = new System.Windows.Forms.TextBox();
			this.emailQualityBox = new System.Windows.Forms.TextBox();
			this.fileNameTagBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// querySaveSizeBox
			// 
			this.querySaveSizeBox.Location = new System.Drawing.Point(16, 16);
			this.querySaveSizeBox.Name = "querySaveSizeBox";
			this.querySaveSizeBox.Size = new System.Drawing.Size(280, 20);
			this.querySaveSizeBox.Text = "Ask for the size when saving";
			// 
			// queryEmailSizeBox
			// 
			this.queryEmailSizeBox.Location = new System.Drawing.Point(16, 40);
			this.queryEmailSizeBox.Name = "queryEmailSizeBox";
			this.queryEmailSizeBox.Size = new System.Drawing.Size(280, 20);
			this.queryEmailSizeBox.Text = "Ask for the size when emailing";
			// 
			// queryPrintSizeBox
			// 
			this.queryPrintSizeBox.Location = new System.Drawing.Point(16, 64);
			this.queryPrintSizeBox.Name = "queryPrintSizeBox";
			this.queryPrintSizeBox.Size = new System.Drawing.Size(280, 20);
			this.queryPrintSizeBox.Text = "Ask for the size when printing";
			// 
			// downsampleBox
			// 
			this.downsampleBox.Location = new System.Drawing.Point(16, 88);
			this.downsampleBox.Name = "downsampleBox";
			this.downsampleBox.Size = new System.Drawing.Size(280, 20);
			this.downsampleBox.Text = "Show large pictures at screen size";
			// 
			// autoUpdateBox
			// 
			this.autoUpdateBox.Location = new System.Drawing.Point(16, 112);
			this.autoUpdateBox.Name = "autoUpdateBox";
			this.autoUpdateBox.Size = new System.Drawing.Size(280, 20);
			this.autoUpdateBox.Text = "Check for new versions automatically";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 144);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 20);
			this.label1.Text = "Save quality (0-100)";
			// 
			// saveQualityBox
			// 
			this.saveQualityBox.Location = new System.Drawing.Point(184, 144);
			this.saveQualityBox.Name = "saveQualityBox";
			this.saveQualityBox.Size = new System.Drawing.Size(48, 20);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 172);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 20);
			this.label2.Text = "Email quality (0-100)";
			// 
			// emailQualityBox
			// 
			this.emailQualityBox.Location = new System.Drawing.Point(184, 172);
			this.emailQualityBox.Name = "emailQualityBox";
			this.emailQualityBox.Size = new System.Drawing.Size(48, 20);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 200);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(160, 20);
			this.label3.Text = "Saved file name tag";
			// 
			// fileNameTagBox
			// 
			this.fileNameTagBox.Location = new System.Drawing.Point(184, 200);
			this.fileNameTagBox.Name = "fileNameTagBox";
			this.fileNameTagBox.Size = new System.Drawing.Size(112, 20);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(136, 236);
			this.okButton.Name = "okButton";
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(220, 236);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Text = "Cancel";
			// 
			// Options
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(312, 272);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.querySaveSizeBox, this.queryEmailSizeBox, this.queryPrintSizeBox, this.downsampleBox, this.autoUpdateBox,
				this.label1, this.saveQualityBox, this.label2, this.emailQualityBox, this.label3, this.fileNameTagBox,
				this.okButton, this.cancelButton });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Options";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.ResumeLayout(false);
		}
	}
}
