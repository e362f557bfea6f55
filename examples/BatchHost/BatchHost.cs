/*
 * Runs one batch over the files given as arguments: a Framer, then a Mailer, each paired with its
 * own SimpleAction at the same array index. Once the form is shown, each utility gets this form as
 * its context and is edited, then checked, then started with the shared file list. Each file is
 * then run through the utilities in turn, with the image, encoder parameters and destination
 * handed from one to the next, and finally every utility is ended. The form is also the
 * IDPUContext: metadata requests return null and key-phrase requests return the text unchanged.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DigitalPhotoUtilities;
using PhotoFramer;

namespace BatchHost
{
	/// <summary>
	/// A short host for the Framer and Mailer plug-ins: edit both, then frame and mail the
	/// image files named on the command line in one batch.
	/// </summary>
	public class BatchHost : System.Windows.Forms.Form, IDPUContext
	{
		private System.Windows.Forms.Label statusLabel;
		private string[] files;

		public BatchHost(string[] files)
		{
			InitializeComponent();
			this.files = files;
		}

		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new BatchHost(args));
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// The batch starts only after the form is shown, so the editors and message boxes
			// opened below have a shown owner window.
			runBatch();
		}

		private void runBatch()
		{
			Framer framer = new Framer();
			Mailer mailer = new Mailer();
			IDigitalPhotoUtility[] utilities = { framer, mailer };
			SimpleAction[] actions = { new SimpleAction(framer), new SimpleAction(mailer) };

			for (int i = 0; i < utilities.Length; i++)
			{
				utilities[i].InitializeContext(this);
				utilities[i].Edit(this, actions[i]);
			}
			for (int i = 0; i < utilities.Length; i++)
			{
				string warning;
				if (utilities[i].ActionCheck(this, actions[i], out warning) != UtilityStatus.OK)
					MessageBox.Show(this, warning, utilities[i].DefaultName);
			}

			ArrayList fileList = new ArrayList(files);
			UtilityAttributes input, output;
			for (int i = 0; i < utilities.Length; i++)
			{
				// fileList is passed by ref, so a utility may replace the list that the per-file
				// loop below then walks.
				utilities[i].Start_Doit(this, actions[i], out input, out output, ref fileList);
			}
			foreach (string file in fileList)
			{
				Image image = Image.FromFile(file);
				ArrayList encoderParameters = new ArrayList();
				string destinationFile = file;
				UtilityAttributes changed = UtilityAttributes.Nothing;
				// The cancel check runs before each step, so once an action is cancelled, its
				// utility and every one after it are skipped for each remaining file. The flags
				// returned by one Doit are passed to the next as changed.
				for (int i = 0; i < utilities.Length && !actions[i].DoitCancelled; i++)
				{
					changed = utilities[i].Doit(ref image, ref encoderParameters, ref destinationFile, file, this, actions[i], changed);
				}
			}
			for (int i = 0; i < utilities.Length; i++)
			{
				utilities[i].End_Doit(this, actions[i]);
			}

			statusLabel.Text = "";
			foreach (IDigitalPhotoUtility utility in utilities)
			{
				statusLabel.Text += utility.DefaultName + ": " + utility.Status + "\r\n";
			}
		}

		public Form MainWindow { get { return this; } }
		public IImageMetaData GetImageMetaData(Image image) { return null; }
		public IComputerMetaData GetComputerMetaData() { return null; }
		public IDPUMetaData GetDPUMetaData() { return null; }
		public int FindMatchingBrace(string s, int start) { return 0; }
		public string ExtractKeyword(string keyPhrase) { return keyPhrase; }
		public string ReplaceKeyPhrases(string text, Image image, IFileMetaData fileMetaData) { return text; }
		public string ReplaceKeyPhrases(string text, Image image) { return text; }
		public string ReplaceKeyPhrases(string text) { return text; }

		private void InitializeComponent()
		{
			this.statusLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// statusLabel
			// 
			this.statusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Text = "Working...";
			// 
			// BatchHost
			// 
			this.ClientSize = new System.Drawing.Size(400, 120);
			this.Controls.Add(this.statusLabel);
			this.Name = "BatchHost";
			this.Text = "Frame and mail";
			this.ResumeLayout(false);
		}
	}
}
