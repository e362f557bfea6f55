namespace PhotoFramer
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;
	using System.IO;
	using System.Drawing.Imaging;
	using DigitalPhotoUtilities;
	
	/// <summary>
	/// Dialog for choosing the image dimensions and compression quality.
	/// </summary>
	public class ImageSizer : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each entry in sizeListBox matches the sizeList entry at the same index, so the selected
		/// index picks the ImageSize directly.
		/// </summary>
		private System.Windows.Forms.ListBox sizeListBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.TextBox outputBox;
		private System.Windows.Forms.Button previewButton;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Collections.ArrayList sizeList;
		private TrackBar qualityBar;
		private PhotoFramer parent;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Chosen once in the constructor; it decides which size list is built and which registry
		/// values are read and written.
		/// </summary>
		private bool emailMode = false;
		/// <summary>
		/// The last image rendered at the selected size. Preview uses it, and it stays null while
		/// no source image is loaded.
		/// </summary>
		public Image Image;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent">PhotoFramer object holding current image.</param>
		/// <param name="email">True when sizing for email, false when sizing for saving.</param>
		public ImageSizer( PhotoFramer parent, bool email )
		{
			// The controls must exist before the steps below fill the list box and set the quality
			// bar.
			InitializeComponent();

			emailMode = email;
			this.parent = parent;
			// The list has to be built before the list box is filled, because the box shows its
			// descriptions in the same order.
			stuffSizeList();
			stuffSizeBox();
			updateOutputBox();
			// Restoring the saved index raises SelectedIndexChanged, so the estimate is recomputed
			// with the remembered size.
			loadDefaults();
		}

		/// <summary>
		/// Create the list of sizes and ratios.
		/// </summary>
		private void stuffSizeList()
		{
			if (emailMode)
				sizeList = StuffEmailSizeList(parent);
			else
				sizeList = StuffSaveSizeList(parent);
		}

		/// <summary>
		/// Create the email size list.
		/// </summary>
		/// <param name="pf">PhotoFramer object holding current image.</param>
		/// <returns></returns>
		public static ArrayList StuffEmailSizeList( PhotoFramer pf )
		{
			ArrayList sizeList = new ArrayList();
			ImageSize size;
			
			// To save space in the user interface, sizes are described by the
			// largest dimension of the image. The typical web use of 640x480 would
			// be shown as 640. 100 would reduce the image to 100/640 size, etc.
			int[] predefDims = { 120, 180, 240, 320, 480, 640, 800, 1024, 1600 };
			// With no image the labels can only be estimates, and every scale is 1.
			if (pf.SourceImage == null)
			{
				foreach (int dim in predefDims)
				{
					// Assumes a 4:3 shape, so 640 is shown as "~640 x 480 pixels".
					size = new ImageSize("~" + dim.ToString() + " x " + (int)(dim*.75) + " pixels", 1.0f);
					sizeList.Add(size);
				}
				
				// And this is the full size Add option
				size = new ImageSize("Full Size", 1.0f);
				sizeList.Add(size);
			}
			else
			{
				// The frame makes the image bigger, so sizes are worked out from the framed
				// dimensions.
				SizeF border = pf.Framer.ExpansionFactor(pf.SourceImage);
				SizeF newSize = new SizeF(pf.SourceImage.Width*border.Width, pf.SourceImage.Height*border.Height);
				int minDim = (int)Math.Min(newSize.Width, newSize.Height);

				foreach (int dim in predefDims)
				{
					// Fits the framed image inside a dim x dim square. For a 2000 x 1500 framed
					// image and dim 640, scale = min(0.32, 0.4267) = 0.32.
					float scale = Math.Min(dim / newSize.Width, dim / newSize.Height);
					// The label shows dim for the long side and this value for the short side. For
					// the example above, 1500 * 0.32 = 480.
					int newDim = (int)(minDim*scale);

					size = new ImageSize(dim.ToString() + " x " + newDim + " pixels", scale);
					sizeList.Add(size);
				}

				// And this is the full size Add option
				size = new ImageSize("Full Size", 1.0f);
				sizeList.Add(size);
			}

			return sizeList;
		}

		/// <summary>
		/// Create the save size list.
		/// </summary>
		/// <param name="pf">PhotoFramer object holding current image.</param>
		/// <returns></returns>
		public static ArrayList StuffSaveSizeList( PhotoFramer pf )
		{
			ArrayList sizeList = new ArrayList();

			ImageSize size;
			// maxDimX and maxDimY are read as pairs with the same index, so both arrays must keep
			// the same length.
			int[] maxDimX = { 320, 640, 800, 1024, 1280, 1600, 2048 };
			int[] maxDimY = { 240, 480, 600, 768, 1024, 1200, 1538 };
			if (pf.SourceImage == null)
			{
				
				// First is the original size option. We know its scale is one.
				size = new ImageSize(" Original Dimensions", 1.0f);
				sizeList.Add(size);

				// Then add a few suggestions by screen resolution.
				for (int i=0; i < maxDimX.Length; ++i)
				{
					size = new ImageSize(" Best for " + maxDimX[i] + " x " + maxDimY[i] + " screens", 1.0f);
					sizeList.Add(size);
				}

				// And this is the full size Add option
				size = new ImageSize(" Full Dimensions - Original Plus Frame", 1.0f);
				sizeList.Add(size);

				// Then half of the original.
				size = new ImageSize(" Half Dimensions", 0.5f);
				sizeList.Add(size);

				// Then add a few fractions of the original
				size = new ImageSize(" Quarter Dimensions", 0.25f);
				sizeList.Add(size);

				// Then smaller fractions.
				size = new ImageSize(" Eighth Dimensions", 0.125f);
				sizeList.Add(size);

				// Then some thumbnails.
				size = new ImageSize(" Large Thumbnail", 1.0f);
				sizeList.Add(size);
				size = new ImageSize(" Medium Thumbnail", 1.0f);
				sizeList.Add(size);
				size = new ImageSize(" Small Thumbnail", 1.0f);
				sizeList.Add(size);
			}
			else
			{
				SizeF border = pf.Framer.ExpansionFactor(pf.SourceImage);
				SizeF newSize = new SizeF(pf.SourceImage.Width*border.Width, pf.SourceImage.Height*border.Height);
				// The framed size is never smaller than the source, so this scale gives back the
				// source dimensions (scale 1 when there is no frame).
				float scale = Math.Min(pf.SourceImage.Width / newSize.Width, pf.SourceImage.Height / newSize.Height);

				// First is the original size option.
				size = new ImageSize(" Original Dimensions (" + (int)(newSize.Width*scale) + " x " + (int)(newSize.Height*scale) + ")", scale);
				sizeList.Add(size);

				// Then add a few suggestions by screen resolution.
				for (int i=0; i < maxDimX.Length; ++i)
				{
					// Fits inside the screen size while keeping the aspect ratio. For 2000 x 1500
					// on 1024 x 768, scale = min(0.512, 0.512) = 0.512, which gives 1024 x 768.
					scale = Math.Min(maxDimX[i] / newSize.Width, maxDimY[i] / newSize.Height);
					size = new ImageSize(" Best for " + maxDimX[i] + " x " + maxDimY[i] + " screens (" + (int)(newSize.Width*scale) + " x " + (int)(newSize.Height*scale) + ")", scale);
					sizeList.Add(size);
				}

				// And this is the full size Add option
				size = new ImageSize(" Full Dimensions - Orignal Plus Frame (" + (int)(newSize.Width*1.0) + " x " + (int)(newSize.Height*1.0) + ")", 1.0f);
				sizeList.Add(size);

				// Then half of the original.
				size = new ImageSize(" Half Dimensions (" + (int)(newSize.Width*.5) + " x " + (int)(newSize.Height*.5) + ")", 0.5f);
				sizeList.Add(size);

				// Then add a few fractions of the original
				size = new ImageSize(" Quarter Dimensions (" + (int)(newSize.Width*.25) + " x " + (int)(newSize.Height*.25) + ")", 0.25f);
				sizeList.Add(size);

				// Then smaller fractions.
				size = new ImageSize(" Eighth Dimensions (" + (int)(newSize.Width*.125) + " x " + (int)(newSize.Height*.125) + ")", 0.125f);
				sizeList.Add(size);

				// Then some thumbnails.
				scale = Math.Min(150 / newSize.Width, 150 / newSize.Height);
				size = new ImageSize(" Large Thumbnail (" + (int)(newSize.Width*scale) + " x " + (int)(newSize.Height*scale) + ")", scale);
				sizeList.Add(size);

				scale = Math.Min(100 / newSize.Width, 100 / newSize.Height);
				size = new ImageSize(" Medium Thumbnail (" + (int)(newSize.Width*scale) + " x " + (int)(newSize.Height*scale) + ")", scale);
				sizeList.Add(size);

				scale = Math.Min(80 / newSize.Width, 80 / newSize.Height);
				size = new ImageSize(" Small Thumbnail (" + (int)(newSize.Width*scale) + " x " + (int)(newSize.Height*scale) + ")", scale);
				sizeList.Add(size);
			}

			return sizeList;
		}

		/// <summary>
		/// Fill the list box with descriptions of the sizes.
		/// </summary>
		private void stuffSizeBox()
		{
			foreach (ImageSize size in sizeList)
			{
				sizeListBox.Items.Add(size.Description);
			}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImageSizer));
			this.sizeListBox = new System.Windows.Forms.ListBox();
			this.qualityBar = new System.Windows.Forms.TrackBar();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.outputBox = new System.Windows.Forms.TextBox();
			this.previewButton = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.qualityBar)).BeginInit();
			this.SuspendLayout();
			// 
			// sizeListBox
			// 
			this.sizeListBox.Location = new System.Drawing.Point(24, 32);
			this.sizeListBox.Name = "sizeListBox";
			this.sizeListBox.Size = new System.Drawing.Size(232, 95);
			this.sizeListBox.TabIndex = 0;
			this.sizeListBox.SelectedIndexChanged += new System.EventHandler(this.sizeListBox_SelectedIndexChanged);
			// 
			// qualityBar
			// 
			this.qualityBar.LargeChange = 10;
			this.qualityBar.Location = new System.Drawing.Point(88, 168);
			this.qualityBar.Maximum = 100;
			this.qualityBar.Minimum = 10;
			this.qualityBar.Name = "qualityBar";
			this.qualityBar.Size = new System.Drawing.Size(120, 45);
			this.qualityBar.TabIndex = 1;
			this.qualityBar.TickFrequency = 10;
			this.qualityBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.qualityBar.Value = 10;
			this.qualityBar.Scroll += new System.EventHandler(this.qualityBar_Scroll);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(48, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(184, 23);
			this.label1.TabIndex = 2;
			this.label1.Text = "Choose Image Dimensions";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(96, 208);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Compression";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(440, 208);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(352, 208);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel";
			// 
			// outputBox
			// 
			this.outputBox.AcceptsReturn = true;
			this.outputBox.AcceptsTab = true;
			this.outputBox.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.outputBox.Location = new System.Drawing.Point(280, 32);
			this.outputBox.Multiline = true;
			this.outputBox.Name = "outputBox";
			this.outputBox.ReadOnly = true;
			this.outputBox.Size = new System.Drawing.Size(232, 144);
			this.outputBox.TabIndex = 6;
			this.outputBox.TabStop = false;
			this.outputBox.Text = "";
			this.outputBox.WordWrap = false;
			// 
			// previewButton
			// 
			this.previewButton.Location = new System.Drawing.Point(264, 208);
			this.previewButton.Name = "previewButton";
			this.previewButton.TabIndex = 7;
			this.previewButton.Text = "Preview";
			this.previewButton.Click += new System.EventHandler(this.previewButton_Click);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(168, 136);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 34);
			this.label3.TabIndex = 8;
			this.label3.Text = "Higher Quality Larger File";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(56, 136);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(84, 34);
			this.label4.TabIndex = 9;
			this.label4.Text = "Lower Quality Smaller File";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ImageSizer
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(538, 248);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.previewButton);
			this.Controls.Add(this.outputBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.qualityBar);
			this.Controls.Add(this.sizeListBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ImageSizer";
			this.Text = "Image Sizer";
			((System.ComponentModel.ISupportInitialize)(this.qualityBar)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Determine the scale factor from the list.
		/// </summary>
		/// <param name="source">Image to draw.</param>
		/// <returns>Scale factor of the selected size.</returns>
		float calculateSizingFactor(Image source)
		{
			// With nothing selected the image is used at full size.
			if (sizeListBox.SelectedIndex == -1)
				return 1.0f;

			ImageSize size = (ImageSize)sizeList[sizeListBox.SelectedIndex];
			if (size.ScaleFactor == -1)
				return 1.0f;

			// Values above 1 are limited to 1, and the stored entry is changed, so later lookups
			// also return 1.
			if (size.ScaleFactor > 1)
			{
				size.ScaleFactor = 1;
			}
			return size.ScaleFactor;
		}

		/// <summary>
		/// Insert the formatted info about this image size into the edit control.
		/// </summary>
		void updateOutputBoxText(long size)
		{
			outputBox.ResetText();
			// size is in bytes, and size/1024 is shown in kilobytes.
			outputBox.Text = outputBox.Text + "Size\t          " + size/1024 + "k bytes\r\n";
			
			outputBox.Text = outputBox.Text + "Download Speed\r\n";
			// Each divisor is the assumed bytes per second for that line speed. For example,
			// 144000 bytes at 1440 bytes/s gives 100 s, shown as 00:01:40.
			TimeSpan span = new TimeSpan(0, 0, (int)(size/1440));
			outputBox.Text = outputBox.Text + String.Format("              14.4k = {0}\r\n", span.ToString());
			span = new TimeSpan(0, 0, (int)(size/2880));
			outputBox.Text = outputBox.Text + String.Format("              28.8k = {0}\r\n", span.ToString());
			span = new TimeSpan(0, 0, (int)(size/5600));
			outputBox.Text = outputBox.Text + String.Format("                56k = {0}\r\n", span.ToString());
			span = new TimeSpan(0, 0, (int)(size/12800));
			outputBox.Text = outputBox.Text + String.Format("         128k(ISDN) = {0}\r\n", span.ToString());
			span = new TimeSpan(0, 0, (int)(size/38400));
			outputBox.Text = outputBox.Text + String.Format("   384k(Cable/ISDN) = {0}\r\n", span.ToString());
			span = new TimeSpan(0, 0, (int)(size/76800));
			outputBox.Text = outputBox.Text + String.Format("   768k(Cable/ISDN) = {0}\r\n", span.ToString());
			span = new TimeSpan(0, 0, (int)(size/150000));
			outputBox.Text = outputBox.Text + String.Format("1.5M(Cable/ISDN/T1) = {0}", span.ToString());
		}

		/// <summary>
		/// Helper to encode an image into a stream.
		/// </summary>
		/// <param name="stream">Stream to dump image into.</param>
		void saveToStream(Stream stream, Image image)
		{
			Cursor previous = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			
			// Now save the image into the stream
			ImageCodecInfo[] info = ImageCodecInfo.GetImageEncoders();
			EncoderParameters param = new EncoderParameters(1);
			// The quality bar value is passed straight to the encoder as the quality parameter.
			param.Param[0] = new EncoderParameter(Encoder.Quality, qualityBar.Value);
			image.Save(stream, info[1], param);

			// Restore the cursor
			Cursor.Current = previous;
		}

		/// <summary>
		/// Update the output box with informatino about the sizes generated.
		/// </summary>
		void updateOutputBox()
		{
			// No image -> cannot complete option.
			if (parent.SourceImage == null)
			{
				outputBox.Text = "N/A";
				return;
			}

			// Resize the image the same way we did for the actual operation
			// Better be the same scaleFactor or we're toast.
			float scaleFactor = calculateSizingFactor(parent.SourceImage);
			// This must use the same scale factor as the real save or e-mail step; otherwise the
			// size estimate does not match the file produced.
			Image = parent.RenderSized(parent.SourceImage, scaleFactor);

			// Save it to a memory stream.
			Stream stream = new MemoryStream(100);
			// The image is encoded into memory only so the stream length can be measured; nothing
			// is written to disk.
			saveToStream(stream, Image);

			// Update the output box.
			updateOutputBoxText(stream.Length);
		}

		// When the user selects a different item, update our size guess.
		private void sizeListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			updateOutputBox();
		}
		
		// When the user changes the scaling, update the size guess.
		private void qualityBar_Scroll(object sender, System.EventArgs e)
		{
			updateOutputBox();
		}

		// Save the dimensions and compression to the registry.
		private void okButton_Click(object sender, System.EventArgs e)
		{
			if (emailMode)
				saveEmailDefaults();
			else
				saveSaveDefaults();
		}

		private void saveEmailDefaults()
		{
			// The registry value and the parent's setting are updated together, so the current
			// session and later sessions match.
			Application.UserAppDataRegistry.SetValue("EmailQuality", qualityBar.Value);
			parent.Emailer.ImageQuality = qualityBar.Value;
			// This stores a list position, not a size. It stays correct only while the size list
			// keeps its order.
			Application.UserAppDataRegistry.SetValue("EmailSize", sizeListBox.SelectedIndex);
		}

		private void saveSaveDefaults()
		{
			Application.UserAppDataRegistry.SetValue("SaveQuality", qualityBar.Value);
			parent.SaveQuality = qualityBar.Value;
			Application.UserAppDataRegistry.SetValue("SaveSize", sizeListBox.SelectedIndex);
		}

		// Set the current settings by our remembered defaults.
		private void loadDefaults()
		{
			if (emailMode)
				loadEmailDefaults();
			else
				loadSaveDefaults();
		}

		private void loadEmailDefaults()
		{
			int value = GetDefaultValue("EmailQuality");
			if (value != -1) parent.EmailQuality = value;
			
			qualityBar.Value = Math.Min(parent.EmailQuality, qualityBar.Maximum);

			// GetDefaultValue returns -1 when there is no stored value, and -1 clears the
			// selection, so the check below falls back to the first item.
			sizeListBox.SelectedIndex = GetDefaultValue("EmailSize");

			// If that value was never stored, use the first option as a default.
			if (sizeListBox.SelectedIndex == -1)
				sizeListBox.SelectedIndex = 0;
		}

		private void loadSaveDefaults()
		{
			int value = GetDefaultValue("SaveQuality");
			if (value != -1) parent.SaveQuality = value;
			
			qualityBar.Value = Math.Min(parent.SaveQuality, qualityBar.Maximum);

			sizeListBox.SelectedIndex = GetDefaultValue("SaveSize");

			// If that value was never stored, use the first option as a default.
			if (sizeListBox.SelectedIndex == -1)
				sizeListBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Gets one of the remembered settings from the registry.
		/// </summary>
		/// <param name="regKey">Name of key to retrieve.</param>
		/// <returns>Value of the key, or -1 if there was no value.</returns>
		public static int GetDefaultValue(string regKey)
		{
			try
			{
				// A missing value, a null value or text that is not a number all end up in the
				// catch and give -1.
				return int.Parse(Application.UserAppDataRegistry.GetValue(regKey).ToString());
			}
			catch
			{
			}
			return -1;
		}

		// Call the function to generate the image, and convert it to an Image object.
		// Show the image in the preview window.
		private void previewButton_Click(object sender, System.EventArgs e)
		{
			// Image is only set by updateOutputBox when a source image exists.
			if (Image == null)
			{
				MessageBox.Show("In order to use the preview feature, you must first load an image.", "Cannot preview", MessageBoxButtons.OK);
				return;
			}

			Cursor previous = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			
			// Now save the image into a stream
			Stream stream = new MemoryStream(100);
			saveToStream(stream, Image);
			stream.Position = 0;
			// The preview is decoded from the encoded stream, so it shows the compression
			// artefacts at the chosen quality.
			Image fullImage = Image.FromStream(stream);

			Preview preview = new Preview(fullImage);

			// Restore the cursor
			Cursor.Current = previous;
			
			// The cursor is restored before the dialog opens, so the wait cursor does not stay up
			// while the preview is showing.
			preview.ShowDialog();
			preview.Dispose();
			fullImage.Dispose();
		}

		/// <summary>
		/// Used to remember the specified options.
		/// </summary>
		public class ImageSize
		{
			/// <summary>
			/// Shown in the list box as it is.
			/// </summary>
			public String Description;
			/// <summary>
			/// Multiplies the framed image size; 1.0 means unchanged.
			/// </summary>
			public float ScaleFactor;

			public ImageSize(String desc, float size)
			{
				Description = desc;
				ScaleFactor = size;
			}
		}
	}
}
