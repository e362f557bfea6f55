/*
 * Print options dialog. It builds the list of print sizes to match the framed picture's
 * orientation and preselects the size index saved in the registry. On Print it stores that index,
 * the aspect and centering choices, and the chosen size on the main form. StuffSizeList and
 * SetPrintSize are static and need no dialog instance. Page setup goes through one shared
 * PageSetupDialog bound to the document.
 */
namespace PhotoFramer
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Windows.Forms;

	/// <summary>
	/// Dialog for choosing the printed size, its aspect and placement, and the page setup.
	/// </summary>
	public class PrintSizer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox sizeListBox;
		private System.Windows.Forms.CheckBox aspectBox;
		private System.Windows.Forms.CheckBox centerBox;
		private System.Windows.Forms.Button pageSetupButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Parallel to sizeListBox.Items: entry i describes row i, which okButton_Click relies on
		/// when it indexes this list.
		/// </summary>
		private ArrayList sizeList;
		private PhotoFramer parent;
		private PrintDocument document;

		/// <summary>
		/// Shared, so that the margins OnPrintPage measures are there for the next page setup.
		/// </summary>
		public static PageSetupDialog SetupDlg = new PageSetupDialog();

		public PrintSizer(PhotoFramer parent, PrintDocument document)
		{
			InitializeComponent();
			this.parent = parent;
			this.document = document;
			sizeList = StuffSizeList(parent, document);
			foreach (PrintingSize size in sizeList)
			{
				sizeListBox.Items.Add(size.Description);
			}
			int index = ImageSizer.GetDefaultValue("PrintSize");
			// An index outside 0 to Count-1 falls back to row 0, "Fit to page"; with six entries,
			// a saved 7 selects row 0.
			sizeListBox.SelectedIndex = (index >= 0 && index < sizeList.Count) ? index : 0;
			aspectBox.Checked = parent.AdjustPrintAspectRatio;
			centerBox.Checked = parent.CenterPrint;
		}

		/// <summary>
		/// The print sizes, in hundredths of an inch, turned the way the framed picture is.
		/// The first, with a negative width, fits the picture to the page margins.
		/// </summary>
		public static ArrayList StuffSizeList(PhotoFramer pf, PrintDocument doc)
		{
			ArrayList sizeList = new ArrayList();
			sizeList.Add(new PrintingSize("Fit to page", new Size(-1, -1)));
			// No framed picture, or a square one, counts as portrait.
			bool landscape = pf.FramedImage != null && pf.FramedImage.Width > pf.FramedImage.Height;
			int[] shortSides = { 250, 350, 400, 500, 800 };
			int[] longSides = { 350, 500, 600, 700, 1000 };
			for (int i = 0; i < shortSides.Length; ++i)
			{
				// Each pair is swapped for landscape: the first pair gives 250 x 350 upright or
				// 350 x 250 landscape.
				Size size = landscape ? new Size(longSides[i], shortSides[i]) : new Size(shortSides[i], longSides[i]);
				// Dividing by 100.0 turns hundredths into inch text, so 500 x 700 reads "5 x 7
				// inches".
				sizeList.Add(new PrintingSize((size.Width / 100.0) + " x " + (size.Height / 100.0) + " inches", size));
			}
			return sizeList;
		}

		public static void SetPrintSize(PhotoFramer pf, PrintDocument doc, PrintingSize size)
		{
			// For "Fit to page" the size copied to the main form is (-1, -1).
			pf.PrintSize = size.Size;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// The row index is stored rather than the size, so a saved choice keeps its meaning
			// only while the list order stays the same.
			Application.UserAppDataRegistry.SetValue("PrintSize", sizeListBox.SelectedIndex);
			parent.AdjustPrintAspectRatio = aspectBox.Checked;
			parent.CenterPrint = centerBox.Checked;
			// The constructor always selects a row, so the index is valid for sizeList.
			SetPrintSize(parent, document, (PrintingSize)sizeList[sizeListBox.SelectedIndex]);
		}

		private void pageSetupButton_Click(object sender, System.EventArgs e)
		{
			// Binding the document lets the dialog edit that document's page settings.
			SetupDlg.Document = document;
			SetupDlg.ShowDialog(this);
		}

		/// <summary>
		/// A print size: its description and its size in hundredths of an inch.
		/// </summary>
		public class PrintingSize
		{
			/// <summary>
			/// The text shown in the list box for this size.
			/// </summary>
			public String Description;
			public Size Size;

			public PrintingSize(String desc, Size size)
			{
				Description = desc;
				Size = size;
			}
		}

		private void InitializeComponent()
		{
			this.sizeListBox = new System.Windows.Forms.ListBox();
			this.aspectBox = new System.Windows.Forms.CheckBox();
			this.centerBox = new System.Windows.Forms.CheckBox();
			this.pageSetupButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// sizeListBox
			// 
			this.sizeListBox.Location = new System.Drawing.Point(16, 16);
			this.sizeListBox.Name = "sizeListBox";
			this.sizeListBox.Size = new System.Drawing.Size(264, 108);
			// 
			// aspectBox
			// 
			this.aspectBox.Location = new System.Drawing.Point(16, 132);
			this.aspectBox.Name = "aspectBox";
			this.aspectBox.Size = new System.Drawing.Size(264, 20);
			this.aspectBox.Text = "Adjust the frame to the print's shape";
			// 
			// centerBox
			// 
			this.centerBox.Location = new System.Drawing.Point(16, 156);
			this.centerBox.Name = "centerBox";
			this.centerBox.Size = new System.Drawing.Size(264, 20);
			this.centerBox.Text = "Center on the page";
			// 
			// pageSetupButton
			// 
			this.pageSetupButton.Location = new System.Drawing.Point(16, 188);
			this.pageSetupButton.Name = "pageSetupButton";
			this.pageSetupButton.Size = new System.Drawing.Size(88, 23);
			this.pageSetupButton.Text = "Page Setup...";
			this.pageSetupButton.Click += new System.EventHandler(this.pageSetupButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(124, 188);
			this.okButton.Name = "okButton";
			this.okButton.Text = "Print";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(204, 188);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Text = "Cancel";
			// 
			// PrintSizer
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(296, 224);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.sizeListBox, this.aspectBox, this.centerBox, this.pageSetupButton, this.okButton, this.cancelButton });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintSizer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Print Sizer";
			this.ResumeLayout(false);
		}
	}
}
