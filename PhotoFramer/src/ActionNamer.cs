/*
 * Modal dialog that shows a style name for editing and hands the edited text back through
 * ActionName; OK and Cancel set the dialog result and are bound to Enter and Escape.
 */
namespace PhotoFramer
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Asks for a style name.
	/// </summary>
	public class ActionNamer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox nameBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		public ActionNamer(string name)
		{
			InitializeComponent();
			nameBox.Text = name;
		}

		public string ActionName
		{
			// The text is returned whether the dialog ended with OK or Cancel.
			get { return nameBox.Text; }
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.nameBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(256, 20);
			this.label1.Text = "Style name";
			// 
			// nameBox
			// 
			this.nameBox.Location = new System.Drawing.Point(16, 40);
			this.nameBox.Name = "nameBox";
			this.nameBox.Size = new System.Drawing.Size(256, 20);
			this.nameBox.TabIndex = 0;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(116, 76);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(196, 76);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			// 
			// ActionNamer
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(288, 112);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label1, this.nameBox, this.okButton, this.cancelButton });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ActionNamer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Name Style";
			this.ResumeLayout(false);
		}
	}
}
