/*
 * Edits a Framer's layered settings through a tabbed dialog and shows a live thumbnail of the
 * result. The layers are inner matte, outer matte, frame and wall, plus shadow, print texture,
 * glass reflection and batch query mode. unstuffObj copies the model into the controls, and
 * stuffObj copies the controls into any Framer it is given. Most control-change handlers call
 * renderDisplayPanel, which fills a fresh Framer through stuffObj and renders it with the supplied
 * action onto a small copy of the picture; texture handlers also repaint their swatch. The OK
 * button writes the controls into the framer passed to the constructor, while Cancel closes the
 * dialog without calling stuffObj. The displayActive flag must stay false while controls are being
 * loaded, so the many change events fired during loading do not each trigger a render.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Modal style dialog: AcceptButton is okButton and CancelButton is cancelButton, and both
	/// carry a DialogResult, so either one closes the form after its Click handler runs.
	/// </summary>
	public class FrameEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.Button helpButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox matte1ActiveBox;
		private System.Windows.Forms.TextBox matte1WidthBox;
		private System.Windows.Forms.TextBox matte1HeightBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Button matte1ColorButton;
		private System.Windows.Forms.Button matte2ColorButton;
		private System.Windows.Forms.CheckBox matte2ActiveBox;

		/// <summary>
		/// The settings object being edited; only okButton_Click writes control values back into
		/// it, and the matte1/matte2/frame/wall shortcuts below read its layers.
		/// </summary>
		Framer framer;
		/// <summary>
		/// Rendering service used for the live thumbnail (Simple_Doit), the full-size preview
		/// (Simple_Doit plus view) and the no-picture preview (preview).
		/// </summary>
		IDigitalPhotoAction action;

		private System.Windows.Forms.Button frameColorButton;
		private System.Windows.Forms.Button wallColorButton;
		private System.Windows.Forms.CheckBox matte1WidthEqHeight;
		private System.Windows.Forms.CheckBox matte2WidthEqHeight;
		private System.Windows.Forms.CheckBox frameWidthEqHeight;
		private System.Windows.Forms.CheckBox frameActiveBox;
		private System.Windows.Forms.CheckBox wallWidthEqHeight;
		private System.Windows.Forms.CheckBox wallActiveBox;
		private System.Windows.Forms.Button previewButton;
		private System.Windows.Forms.TextBox matte2HeightBox;
		private System.Windows.Forms.TextBox matte2WidthBox;
		private System.Windows.Forms.TextBox frameHeightBox;
		private System.Windows.Forms.TextBox frameWidthBox;
		private System.Windows.Forms.TextBox wallHeightBox;
		private System.Windows.Forms.TextBox wallWidthBox;
		private System.Windows.Forms.TextBox frameDepthBox;
		private System.Windows.Forms.ComboBox frameStyle;
		private System.Windows.Forms.ComboBox frameComposition;

		/// <summary>
		/// renderingImage is the small copy the thumbnail is rendered from; currentImage is the
		/// caller's full-size picture and may be null.
		/// </summary>
		private Image renderingImage, currentImage;
		private System.Windows.Forms.PictureBox displayPanel;
		private System.Windows.Forms.RadioButton dontQueryButton;
		private System.Windows.Forms.RadioButton queryOnceButton;
		private System.Windows.Forms.TrackBar shadowBar;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.RadioButton queryPerImageButton;
		private System.Windows.Forms.GroupBox batchSettingsBox;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox wallTextureBox;
		private System.Windows.Forms.TextBox wallTextureSizeBox;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ComboBox matte1BevelBox;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.ComboBox matte1TextureBox;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.ComboBox matte2BevelBox;
		private System.Windows.Forms.ComboBox matte2TextureBox;
		private System.Windows.Forms.TextBox matte1TextureSizeBox;
		private System.Windows.Forms.TextBox matte2TextureSizeBox;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TextBox frameTextureSizeBox;
		private System.Windows.Forms.ComboBox frameTextureBox;
		private System.Windows.Forms.TrackBar matte2ReliefBar;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.TrackBar matte1ReliefBar;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.TrackBar wallReliefBar;
		private System.Windows.Forms.TrackBar frameReliefBar;
		private System.Windows.Forms.GroupBox groupBox8;
		private System.Windows.Forms.Button reflectionButton;
		private System.Windows.Forms.TrackBar reflectionReliefBar;
		/// <summary>
		/// Path of the glass-reflection picture, or null for none; stuffObj passes it to
		/// Framer.reflection.
		/// </summary>
		private string reflectionFile;
		/// <summary>
		/// Gate for renderDisplayPanel; unstuffObj clears it while filling controls and sets it
		/// again before its single final render.
		/// </summary>
		private bool displayActive;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.TrackBar frameCompositionBar;
		private System.Windows.Forms.GroupBox groupBox9;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox paperTextureSizeBox;
		private System.Windows.Forms.ComboBox paperTextureBox;
		private System.Windows.Forms.TrackBar paperTextureReliefBar;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage matte1Page;
		private System.Windows.Forms.TabPage matte2Page;
		private System.Windows.Forms.TabPage framePage;
		private System.Windows.Forms.TabPage wallPage;
		private System.Windows.Forms.TabPage otherPage;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.PictureBox matte1TextureSample;
		private System.Windows.Forms.GroupBox matte1TextureGroupBox;
		private System.Windows.Forms.PictureBox matte2TextureSample;
		private System.Windows.Forms.PictureBox frameTextureSample;
		private System.Windows.Forms.PictureBox wallTextureSample;
		private System.Windows.Forms.PictureBox paperTextureSample;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label reflectionFileLabel;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Font used both to measure and to draw the owner-drawn color menu items, so the measured
		/// size matches the drawn text.
		/// </summary>
		private Font menuFont;
		private Size menuSwatchSize;

		/// <summary>
		/// Read-only shortcuts to the edited framer's layers; the sample-swatch renderers call
		/// DrawTexture on these objects.
		/// </summary>
		private Matte matte1 { get { return framer.Matte1; } }
		private Matte matte2 { get { return framer.Matte2; } }
		private Matte frame { get { return framer.Frame; } }
		private Matte wall { get { return framer.Wall; } }

		public FrameEditor(Framer framer, IDigitalPhotoAction action) : this(framer, action, null)
		{
		}

		/// <summary>
		/// Order matters here: controls must exist before the images are prepared, texture lists
		/// must be filled before unstuffObj selects a texture by name, and framer/action must be
		/// set before unstuffObj renders.
		/// </summary>
		public FrameEditor(Framer framer, IDigitalPhotoAction action, Image image)
		{
			InitializeComponent();
			this.framer = framer;
			this.action = action;
			currentImage = image;
			// The live preview renders a small copy; with no picture a blank one still shows the frame.
			if (image == null)
			{
				// A 160x120 blank bitmap gives the thumbnail something to frame when the caller
				// supplies no picture.
				renderingImage = new Bitmap(160, 120);
				// Graphics.FromImage here is not disposed; it only clears the new bitmap to white.
				Graphics.FromImage(renderingImage).Clear(Color.White);
			}
			else
			{
				// Scales the longer side down to at most 200 pixels and never enlarges. For
				// 800x600, scale = min(1, 200/800) = 0.25, giving 200x150; for 100x50 the scale
				// stays 1.
				float scale = Math.Min(1.0f, 200.0f / Math.Max(image.Width, image.Height));
				// Math.Max(1, ...) keeps each side at least one pixel. For a 4000x10 picture,
				// scale 0.05 turns the height into 0.5, which truncates to 0 and is raised to 1.
				renderingImage = new Bitmap(image, new Size(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale))));
			}
			// Read once so that measureColorItem and drawColorItem use the same font for every
			// item.
			menuFont = SystemInformation.MenuFont;
			// customizeView must come after InitializeComponent, because it overwrites designer
			// colors and texts.
			customizeView();
			stuffTextures();
			unstuffObj(framer);
		}


		private void customizeView()
		{
			// DpuMode is a static flag initialised to true, in which case the designer look is
			// kept; when it is false, the form and tab pages switch to the system control color
			// and a different title.
			if (DpuMode) return;
			BackColor = SystemColors.Control;
			label1.Text = "PhotoFramer Style Editor";
			label1.BackColor = BackColor;
			matte1Page.BackColor = BackColor;
			matte2Page.BackColor = BackColor;
			framePage.BackColor = BackColor;
			wallPage.BackColor = BackColor;
			otherPage.BackColor = BackColor;
			Text = "Style Editor";
		}

		private void stuffTextures()
		{   
			// Only .jpg files in Framer.TextureDir are offered. A missing directory makes
			// Directory.GetFiles throw, and that exception escapes the constructor.
			string[] fileArray = Directory.GetFiles(Framer.TextureDir, "*.jpg");
			// Each of the five texture lists starts with "None"; stuffObj maps "None" (and an
			// empty text) to a null texture.
			matte1TextureBox.Items.Add("None"); matte2TextureBox.Items.Add("None"); frameTextureBox.Items.Add("None"); wallTextureBox.Items.Add("None"); paperTextureBox.Items.Add("None");
			foreach (string fileName in fileArray)
			{
				// Items are file names without extension. Framer texture properties hold the same
				// form, and unstuffObj compares against it.
				matte1TextureBox.Items.Add(Path.GetFileNameWithoutExtension(fileName));
				matte2TextureBox.Items.Add(Path.GetFileNameWithoutExtension(fileName));
				frameTextureBox.Items.Add(Path.GetFileNameWithoutExtension(fileName));
				wallTextureBox.Items.Add(Path.GetFileNameWithoutExtension(fileName));
				paperTextureBox.Items.Add(Path.GetFileNameWithoutExtension(fileName));
			}
			// Starts every list at "None"; unstuffObj later changes a list only if the model's
			// texture name matches a file found on disk.
			matte1TextureBox.Text = "None"; matte2TextureBox.Text = "None"; frameTextureBox.Text = "None"; wallTextureBox.Text = "None"; paperTextureBox.Text = "None";
		}

		/// <summary>
		/// Copies every control into the given Framer. The constructor's framer is updated on OK; a
		/// throwaway Framer is used for the thumbnail and for Preview. Parse failures show a
		/// message box and leave the affected fields as they were in the target.
		/// </summary>
		public void stuffObj(Framer framer)
		{
			framer.Matte1.Active = matte1ActiveBox.Checked;
			framer.Matte1.Color = matte1ColorButton.BackColor;

			// Upper cap for every percentage field. Math.Min only limits from above, so "200"
			// becomes 150 while a parsed negative number passes through unchanged.
			int MAX_PERCENT = 150;

			try
			{
				// Height is parsed before width inside one try, so a bad height also skips the
				// width. An empty box leaves the target's existing value untouched.
				if (matte1HeightBox.Text != "") framer.Matte1.Height = Math.Min(Int32.Parse(matte1HeightBox.Text), MAX_PERCENT);
				if (matte1WidthBox.Text != "") framer.Matte1.Width = Math.Min(Int32.Parse(matte1WidthBox.Text), MAX_PERCENT);
			} catch { MessageBox.Show("Illegal Value for Matte 1 Width/Height", "Value must be a positive integer"); }
			framer.Matte1.WidthEqHeight = matte1WidthEqHeight.Checked;
			
			// The combo index is cast directly to the enum, so the item order Straight, Small,
			// Medium, Large, Flat must match Matte.BevelAmount's declared values.
			framer.Matte1.Bevel = (Matte.BevelAmount)matte1BevelBox.SelectedIndex;
			// A flat matte gets no inside depth; every other bevel uses Matte.DefaultInsideDepth.
			if (framer.Matte1.Bevel == Matte.BevelAmount.flat) framer.Matte1.InsideDepth = 0;
			else framer.Matte1.InsideDepth = Matte.DefaultInsideDepth;
			

			framer.Matte2.Active = matte2ActiveBox.Checked;
			framer.Matte2.Color = matte2ColorButton.BackColor;
			try
			{
				if (matte2HeightBox.Text != "") framer.Matte2.Height = Math.Min(Int32.Parse(matte2HeightBox.Text), MAX_PERCENT);
				if (matte2WidthBox.Text != "") framer.Matte2.Width = Math.Min(Int32.Parse(matte2WidthBox.Text), MAX_PERCENT);
			} catch { MessageBox.Show("Illegal Value for Matte 2 Width/Height", "Value must be a positive integer"); }
			framer.Matte2.WidthEqHeight = matte2WidthEqHeight.Checked;
			framer.Matte2.Bevel = (Matte.BevelAmount)matte2BevelBox.SelectedIndex;
			if (framer.Matte2.Bevel == Matte.BevelAmount.flat) framer.Matte2.InsideDepth = 0;
			else framer.Matte2.InsideDepth = Matte.DefaultInsideDepth;

			framer.Frame.Active = frameActiveBox.Checked;
			framer.Frame.Color = frameColorButton.BackColor;
			try
			{
				if (frameHeightBox.Text != "") framer.Frame.Height = Math.Min(Int32.Parse(frameHeightBox.Text), MAX_PERCENT);
				if (frameWidthBox.Text != "") framer.Frame.Width = Math.Min(Int32.Parse(frameWidthBox.Text), MAX_PERCENT);
				if (frameDepthBox.Text != "")
				{
					// Inside depth starts at 80% of the typed depth (10 gives 8), but the
					// frame-style block below sets InsideDepth again, so the chosen style decides
					// the final value.
					framer.Frame.InsideDepth = (int)(Int32.Parse(frameDepthBox.Text) * .8);
					framer.Frame.OutsideDepth = Int32.Parse(frameDepthBox.Text);
				}
			} catch { MessageBox.Show("Illegal Value for Frame Width/Height/Depth", "Value must be a positive integer"); }
			framer.Frame.WidthEqHeight = frameWidthEqHeight.Checked;

			framer.Wall.Active = wallActiveBox.Checked;
			framer.Wall.Color = wallColorButton.BackColor;
			try
			{
				if (wallHeightBox.Text != "") framer.Wall.Height = Math.Min(Int32.Parse(wallHeightBox.Text), MAX_PERCENT);
				if (wallWidthBox.Text != "") framer.Wall.Width = Math.Min(Int32.Parse(wallWidthBox.Text), MAX_PERCENT);
			} catch { MessageBox.Show("Illegal Value for Wall Width/Height", "Value must be a positive integer"); }
			framer.Wall.WidthEqHeight = wallWidthEqHeight.Checked;

			// The shine slider ranges from 1 to 255; unstuffObj buckets the same value into the
			// hidden composition list.
			framer.Frame.Shine = frameCompositionBar.Value;

			// Style text maps to Roundness 0, 5, 30 and 50. Any text other than Flat, Sharp or
			// Smooth falls to Round, and every non-flat style sets InsideDepth to OutsideDepth - 2
			// (for example 10 gives 8).
			if (frameStyle.Text == "Flat") { framer.Frame.Roundness = 0; framer.Frame.InsideDepth = 0; }
			else if (frameStyle.Text == "Sharp") { framer.Frame.Roundness = 5; framer.Frame.InsideDepth = framer.Frame.OutsideDepth - 2; }
			else if (frameStyle.Text == "Smooth") { framer.Frame.Roundness = 30; framer.Frame.InsideDepth = framer.Frame.OutsideDepth - 2; }
			else { framer.Frame.Roundness = 50; framer.Frame.InsideDepth = framer.Frame.OutsideDepth - 2; }

			// One shadow slider drives all four layers; unstuffObj reads back only the frame's
			// value.
			framer.Matte1.ShadowDarkness = shadowBar.Value;
			framer.Matte2.ShadowDarkness = shadowBar.Value;
			framer.Frame.ShadowDarkness = shadowBar.Value;
			framer.Wall.ShadowDarkness = shadowBar.Value;

			// If no query radio button is checked, framer.Query keeps whatever value the target
			// already had.
			if (dontQueryButton.Checked) framer.Query = Framer.BatchSetting.DontQuery;
			else if (queryOnceButton.Checked) framer.Query = Framer.BatchSetting.QueryOnce;
			else if (queryPerImageButton.Checked) framer.Query = Framer.BatchSetting.QueryPerImage;

			// "None" or an empty selection both clear the texture to null; any other text is
			// stored as the texture name.
			if (wallTextureBox.Text != "None" && wallTextureBox.Text != "") framer.Wall.Texture = wallTextureBox.Text;
			else framer.Wall.Texture = null;
			if (frameTextureBox.Text != "None" && frameTextureBox.Text != "") framer.Frame.Texture = frameTextureBox.Text;
			else framer.Frame.Texture = null;
			if (matte1TextureBox.Text != "None" && matte1TextureBox.Text != "") framer.Matte1.Texture = matte1TextureBox.Text;
			else framer.Matte1.Texture = null;
			if (matte2TextureBox.Text != "None" && matte2TextureBox.Text != "") framer.Matte2.Texture = matte2TextureBox.Text;
			else framer.Matte2.Texture = null;
			if (paperTextureBox.Text != "None" && paperTextureBox.Text != "") framer.PaperTexture = paperTextureBox.Text;
			else framer.PaperTexture = null;
			

			framer.Wall.TextureDepth = wallReliefBar.Value;
			framer.Frame.TextureDepth = frameReliefBar.Value;
			framer.Matte1.TextureDepth = matte1ReliefBar.Value;
			framer.Matte2.TextureDepth = matte2ReliefBar.Value;
			framer.PaperTextureRelief = paperTextureReliefBar.Value;

			try
			{
				// The five texture sizes share one try block, so a bad wall size also skips frame,
				// matte and paper sizes. Unlike the width and height fields, an empty box is a
				// parse failure here and shows the message.
				framer.Wall.TextureSize = Math.Min(Int32.Parse(wallTextureSizeBox.Text), MAX_PERCENT);
				framer.Frame.TextureSize = Math.Min(Int32.Parse(frameTextureSizeBox.Text), MAX_PERCENT);
				framer.Matte1.TextureSize = Math.Min(Int32.Parse(matte1TextureSizeBox.Text), MAX_PERCENT);
				framer.Matte2.TextureSize = Math.Min(Int32.Parse(matte2TextureSizeBox.Text), MAX_PERCENT);
				framer.PaperTextureSize = Math.Min(Int32.Parse(paperTextureSizeBox.Text), MAX_PERCENT);
			} catch { MessageBox.Show("Illegal Value for Texture Size", "Value must be a positive integer"); }

			// The label is refreshed here rather than in reflectionButton_Click. Because
			// renderDisplayPanel calls stuffObj, the label follows each thumbnail render; it shows
			// "None" when the file is unset or no longer exists.
			if (reflectionFile != null)
			{
				if (File.Exists(reflectionFile))
				{
					reflectionFileLabel.Text = Path.GetFileName(reflectionFile);
				}
				else reflectionFileLabel.Text = "None";
			}
			else reflectionFileLabel.Text = "None";
			// The path is stored even when the file does not exist; only the label checks
			// existence.
			framer.reflection = reflectionFile;
			framer.reflectionRelief = reflectionReliefBar.Value;
		}

		/// <summary>
		/// Loads the model into the controls. Setting Text, Checked, SelectedIndex or Value fires
		/// the designer-wired change handlers, which is why displayActive is cleared first.
		/// </summary>
		public void unstuffObj(Framer framer)
		{
			displayActive = false;

			matte1ActiveBox.Checked = framer.Matte1.Active;
			matte1ColorButton.BackColor = framer.Matte1.Color;
			matte1HeightBox.Text = framer.Matte1.Height.ToString();
			matte1WidthBox.Text = framer.Matte1.Width.ToString();
			matte1WidthEqHeight.Checked = framer.Matte1.WidthEqHeight;
			// The inverse of the cast in stuffObj: the enum value becomes the list index.
			matte1BevelBox.SelectedIndex = (int) framer.Matte1.Bevel;

			matte2ActiveBox.Checked = framer.Matte2.Active;
			matte2ColorButton.BackColor = framer.Matte2.Color;
			matte2HeightBox.Text = framer.Matte2.Height.ToString();
			matte2WidthBox.Text = framer.Matte2.Width.ToString();
			matte2WidthEqHeight.Checked = framer.Matte2.WidthEqHeight;
			matte2BevelBox.SelectedIndex = (int) framer.Matte2.Bevel;

			frameActiveBox.Checked = framer.Frame.Active;
			frameColorButton.BackColor = framer.Frame.Color;
			frameHeightBox.Text = framer.Frame.Height.ToString();
			frameWidthBox.Text = framer.Frame.Width.ToString();
			frameWidthEqHeight.Checked = framer.Frame.WidthEqHeight;
			frameDepthBox.Text = framer.Frame.OutsideDepth.ToString();
			// Writes to the model, not a control: the frame's inside depth is set equal to its
			// outside depth while loading.
			framer.Frame.InsideDepth = framer.Frame.OutsideDepth;

			wallActiveBox.Checked = framer.Wall.Active;
			wallColorButton.BackColor = framer.Wall.Color;
			wallHeightBox.Text = framer.Wall.Height.ToString();
			wallWidthBox.Text = framer.Wall.Width.ToString();
			wallWidthEqHeight.Checked = framer.Wall.WidthEqHeight;

			frameCompositionBar.Value = framer.Frame.Shine;

			// The hidden composition list is derived from shine by bands. For example, 75 gives
			// "Wood" (at least 50 but under 100), and 150 or more gives "Metal".
			if (framer.Frame.Shine < 50) frameComposition.Text = "Matte";
			else if (framer.Frame.Shine < 100) frameComposition.Text = "Wood";
			else if (framer.Frame.Shine < 150) frameComposition.Text = "Plastic";
			else frameComposition.Text = "Metal";

			shadowBar.Value = framer.Frame.ShadowDarkness;

			// The thresholds bracket the Roundness values stuffObj writes (0, 5, 30, 50), so a
			// style survives the round trip. For example, Smooth stores 30, which is under 35 and
			// reads back as Smooth.
			if (framer.Frame.Roundness < 3) frameStyle.Text = "Flat";
			else if (framer.Frame.Roundness < 10) frameStyle.Text = "Sharp";
			else if (framer.Frame.Roundness < 35) frameStyle.Text = "Smooth";
			else frameStyle.Text = "Round";

			if (framer.Query == Framer.BatchSetting.DontQuery) dontQueryButton.Checked = true;
			else if (framer.Query == Framer.BatchSetting.QueryOnce) queryOnceButton.Checked = true;
			else if (framer.Query == Framer.BatchSetting.QueryPerImage) queryPerImageButton.Checked = true;

			// The texture directory is scanned again rather than reading the combo items. A model
			// texture with no matching .jpg leaves its list at "None", and a later OK then stores
			// null.
			string[] fileArray = Directory.GetFiles(Framer.TextureDir, "*.jpg");
			foreach (string fileName in fileArray)
			{
				string file = Path.GetFileNameWithoutExtension(fileName);
				if (framer.Wall.Texture == file) wallTextureBox.Text = file;
				if (framer.Frame.Texture == file) frameTextureBox.Text = file;
				if (framer.Matte1.Texture == file) matte1TextureBox.Text = file;
				if (framer.Matte2.Texture == file) matte2TextureBox.Text = file;
				if (framer.PaperTexture == file) paperTextureBox.Text = file;
			}

			// TrackBar.Value must lie within the bar's Minimum and Maximum (1 to 100 for relief
			// bars, 0 to 250 for shadow, 1 to 255 for shine), or the assignment throws.
			wallReliefBar.Value = framer.Wall.TextureDepth;
			wallTextureSizeBox.Text = framer.Wall.TextureSize.ToString();
			frameReliefBar.Value = framer.Frame.TextureDepth;
			frameTextureSizeBox.Text = framer.Frame.TextureSize.ToString();
			matte1ReliefBar.Value = framer.Matte1.TextureDepth;
			matte1TextureSizeBox.Text = framer.Matte1.TextureSize.ToString();
			matte2ReliefBar.Value = framer.Matte2.TextureDepth;
			matte2TextureSizeBox.Text = framer.Matte2.TextureSize.ToString();
			paperTextureReliefBar.Value = framer.PaperTextureRelief;
			paperTextureSizeBox.Text = framer.PaperTextureSize.ToString();

			reflectionFile = framer.reflection;
			reflectionReliefBar.Value = framer.reflectionRelief;

			// Re-enabling before the render produces exactly one thumbnail for the whole load.
			displayActive = true;
			renderDisplayPanel();
		}


		/// <summary>
		/// Standard designer disposal of the components container, which holds the tooltip.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.helpButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label12 = new System.Windows.Forms.Label();
			this.matte1ColorButton = new System.Windows.Forms.Button();
			this.matte1WidthEqHeight = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.matte1HeightBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.matte1WidthBox = new System.Windows.Forms.TextBox();
			this.matte1ActiveBox = new System.Windows.Forms.CheckBox();
			this.matte1BevelBox = new System.Windows.Forms.ComboBox();
			this.matte1TextureGroupBox = new System.Windows.Forms.GroupBox();
			this.label22 = new System.Windows.Forms.Label();
			this.matte1TextureBox = new System.Windows.Forms.ComboBox();
			this.label16 = new System.Windows.Forms.Label();
			this.matte1TextureSizeBox = new System.Windows.Forms.TextBox();
			this.matte1ReliefBar = new System.Windows.Forms.TrackBar();
			this.matte1TextureSample = new System.Windows.Forms.PictureBox();
			this.previewButton = new System.Windows.Forms.Button();
			this.label13 = new System.Windows.Forms.Label();
			this.matte2TextureSizeBox = new System.Windows.Forms.TextBox();
			this.label19 = new System.Windows.Forms.Label();
			this.matte2BevelBox = new System.Windows.Forms.ComboBox();
			this.matte2TextureBox = new System.Windows.Forms.ComboBox();
			this.matte2ColorButton = new System.Windows.Forms.Button();
			this.matte2WidthEqHeight = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.matte2HeightBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.matte2WidthBox = new System.Windows.Forms.TextBox();
			this.matte2ActiveBox = new System.Windows.Forms.CheckBox();
			this.matte2ReliefBar = new System.Windows.Forms.TrackBar();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.label23 = new System.Windows.Forms.Label();
			this.matte2TextureSample = new System.Windows.Forms.PictureBox();
			this.frameCompositionBar = new System.Windows.Forms.TrackBar();
			this.frameStyle = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.frameDepthBox = new System.Windows.Forms.TextBox();
			this.frameColorButton = new System.Windows.Forms.Button();
			this.frameWidthEqHeight = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.frameHeightBox = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.frameWidthBox = new System.Windows.Forms.TextBox();
			this.frameActiveBox = new System.Windows.Forms.CheckBox();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.label24 = new System.Windows.Forms.Label();
			this.frameTextureSizeBox = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.frameTextureBox = new System.Windows.Forms.ComboBox();
			this.frameReliefBar = new System.Windows.Forms.TrackBar();
			this.frameTextureSample = new System.Windows.Forms.PictureBox();
			this.frameComposition = new System.Windows.Forms.ComboBox();
			this.wallColorButton = new System.Windows.Forms.Button();
			this.wallWidthEqHeight = new System.Windows.Forms.CheckBox();
			this.label8 = new System.Windows.Forms.Label();
			this.wallHeightBox = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.wallWidthBox = new System.Windows.Forms.TextBox();
			this.wallActiveBox = new System.Windows.Forms.CheckBox();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.label25 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.wallTextureSizeBox = new System.Windows.Forms.TextBox();
			this.wallReliefBar = new System.Windows.Forms.TrackBar();
			this.wallTextureBox = new System.Windows.Forms.ComboBox();
			this.wallTextureSample = new System.Windows.Forms.PictureBox();
			this.displayPanel = new System.Windows.Forms.PictureBox();
			this.batchSettingsBox = new System.Windows.Forms.GroupBox();
			this.dontQueryButton = new System.Windows.Forms.RadioButton();
			this.queryPerImageButton = new System.Windows.Forms.RadioButton();
			this.queryOnceButton = new System.Windows.Forms.RadioButton();
			this.shadowBar = new System.Windows.Forms.TrackBar();
			this.label10 = new System.Windows.Forms.Label();
			this.reflectionButton = new System.Windows.Forms.Button();
			this.reflectionReliefBar = new System.Windows.Forms.TrackBar();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.paperTextureSizeBox = new System.Windows.Forms.TextBox();
			this.paperTextureBox = new System.Windows.Forms.ComboBox();
			this.paperTextureReliefBar = new System.Windows.Forms.TrackBar();
			this.label21 = new System.Windows.Forms.Label();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.label26 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.paperTextureSample = new System.Windows.Forms.PictureBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.matte1Page = new System.Windows.Forms.TabPage();
			this.matte2Page = new System.Windows.Forms.TabPage();
			this.framePage = new System.Windows.Forms.TabPage();
			this.label18 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.wallPage = new System.Windows.Forms.TabPage();
			this.otherPage = new System.Windows.Forms.TabPage();
			this.reflectionFileLabel = new System.Windows.Forms.Label();
			this.matte1TextureGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.matte1ReliefBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.matte2ReliefBar)).BeginInit();
			this.groupBox6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.frameCompositionBar)).BeginInit();
			this.groupBox8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.frameReliefBar)).BeginInit();
			this.groupBox7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wallReliefBar)).BeginInit();
			this.batchSettingsBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.shadowBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.reflectionReliefBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.paperTextureReliefBar)).BeginInit();
			this.groupBox9.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.matte1Page.SuspendLayout();
			this.matte2Page.SuspendLayout();
			this.framePage.SuspendLayout();
			this.wallPage.SuspendLayout();
			this.otherPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font("Trebuchet MS", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(505, 32);
			this.label1.TabIndex = 5;
			this.label1.Text = "digital photo utilities frame editor";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// helpButton
			// 
			this.helpButton.Location = new System.Drawing.Point(408, 472);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(80, 23);
			this.helpButton.TabIndex = 6;
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(296, 472);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 7;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(208, 472);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label12.Location = new System.Drawing.Point(208, 40);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(40, 16);
			this.label12.TabIndex = 13;
			this.label12.Text = "Bevel";
			// 
			// matte1ColorButton
			// 
			this.matte1ColorButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte1ColorButton.Location = new System.Drawing.Point(16, 56);
			this.matte1ColorButton.Name = "matte1ColorButton";
			this.matte1ColorButton.Size = new System.Drawing.Size(40, 40);
			this.matte1ColorButton.TabIndex = 8;
			this.matte1ColorButton.Text = "Color";
			this.toolTip1.SetToolTip(this.matte1ColorButton, "Inner Matte Color");
			this.matte1ColorButton.Click += new System.EventHandler(this.matte1ColorButton_Click);
			// 
			// matte1WidthEqHeight
			// 
			this.matte1WidthEqHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte1WidthEqHeight.Location = new System.Drawing.Point(88, 88);
			this.matte1WidthEqHeight.Name = "matte1WidthEqHeight";
			this.matte1WidthEqHeight.Size = new System.Drawing.Size(96, 24);
			this.matte1WidthEqHeight.TabIndex = 5;
			this.matte1WidthEqHeight.Text = "Width = height";
			this.matte1WidthEqHeight.CheckedChanged += new System.EventHandler(this.matte1WidthEqHeight_CheckedChanged);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(128, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(48, 23);
			this.label3.TabIndex = 4;
			this.label3.Text = "Height";
			// 
			// matte1HeightBox
			// 
			this.matte1HeightBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte1HeightBox.Location = new System.Drawing.Point(88, 56);
			this.matte1HeightBox.MaxLength = 3;
			this.matte1HeightBox.Name = "matte1HeightBox";
			this.matte1HeightBox.Size = new System.Drawing.Size(32, 20);
			this.matte1HeightBox.TabIndex = 3;
			this.matte1HeightBox.Text = "0";
			this.toolTip1.SetToolTip(this.matte1HeightBox, "Inner Matte Height (Percent)");
			this.matte1HeightBox.TextChanged += new System.EventHandler(this.defaultHandler);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(128, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "Width";
			// 
			// matte1WidthBox
			// 
			this.matte1WidthBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte1WidthBox.Location = new System.Drawing.Point(88, 24);
			this.matte1WidthBox.MaxLength = 3;
			this.matte1WidthBox.Name = "matte1WidthBox";
			this.matte1WidthBox.Size = new System.Drawing.Size(32, 20);
			this.matte1WidthBox.TabIndex = 1;
			this.matte1WidthBox.Text = "0";
			this.toolTip1.SetToolTip(this.matte1WidthBox, "Inner Matte Width (Percent)");
			this.matte1WidthBox.TextChanged += new System.EventHandler(this.defaultHandler);
			// 
			// matte1ActiveBox
			// 
			this.matte1ActiveBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte1ActiveBox.Location = new System.Drawing.Point(16, 16);
			this.matte1ActiveBox.Name = "matte1ActiveBox";
			this.matte1ActiveBox.Size = new System.Drawing.Size(56, 24);
			this.matte1ActiveBox.TabIndex = 0;
			this.matte1ActiveBox.Text = "Active";
			this.matte1ActiveBox.CheckedChanged += new System.EventHandler(this.matte1ActiveBox_CheckedChanged);
			// 
			// matte1BevelBox
			// 
			this.matte1BevelBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.matte1BevelBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte1BevelBox.Items.AddRange(new object[] {
																"Straight",
																"Small",
																"Medium",
																"Large",
																"Flat"});
			this.matte1BevelBox.Location = new System.Drawing.Point(248, 32);
			this.matte1BevelBox.Name = "matte1BevelBox";
			this.matte1BevelBox.Size = new System.Drawing.Size(80, 21);
			this.matte1BevelBox.TabIndex = 15;
			this.toolTip1.SetToolTip(this.matte1BevelBox, "Inner Matte Bevel Size");
			this.matte1BevelBox.SelectedIndexChanged += new System.EventHandler(this.matte1BevelBox_SelectedIndexChanged);
			// 
			// matte1TextureGroupBox
			// 
			this.matte1TextureGroupBox.Controls.Add(this.label22);
			this.matte1TextureGroupBox.Controls.Add(this.matte1TextureBox);
			this.matte1TextureGroupBox.Controls.Add(this.label16);
			this.matte1TextureGroupBox.Controls.Add(this.matte1TextureSizeBox);
			this.matte1TextureGroupBox.Controls.Add(this.matte1ReliefBar);
			this.matte1TextureGroupBox.Controls.Add(this.matte1TextureSample);
			this.matte1TextureGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte1TextureGroupBox.Location = new System.Drawing.Point(336, 8);
			this.matte1TextureGroupBox.Name = "matte1TextureGroupBox";
			this.matte1TextureGroupBox.Size = new System.Drawing.Size(136, 152);
			this.matte1TextureGroupBox.TabIndex = 38;
			this.matte1TextureGroupBox.TabStop = false;
			this.matte1TextureGroupBox.Text = "Texture";
			// 
			// label22
			// 
			this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label22.Location = new System.Drawing.Point(8, 64);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(40, 16);
			this.label22.TabIndex = 39;
			this.label22.Text = "Relief";
			this.label22.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// matte1TextureBox
			// 
			this.matte1TextureBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.matte1TextureBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte1TextureBox.Location = new System.Drawing.Point(16, 16);
			this.matte1TextureBox.Name = "matte1TextureBox";
			this.matte1TextureBox.Size = new System.Drawing.Size(104, 21);
			this.matte1TextureBox.TabIndex = 25;
			this.toolTip1.SetToolTip(this.matte1TextureBox, "Inner Matte Texture");
			this.matte1TextureBox.SelectedIndexChanged += new System.EventHandler(this.matte1TextureBox_SelectedIndexChanged);
			// 
			// label16
			// 
			this.label16.BackColor = System.Drawing.Color.Transparent;
			this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label16.Location = new System.Drawing.Point(48, 80);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(32, 16);
			this.label16.TabIndex = 29;
			this.label16.Text = "Size";
			// 
			// matte1TextureSizeBox
			// 
			this.matte1TextureSizeBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte1TextureSizeBox.Location = new System.Drawing.Point(80, 72);
			this.matte1TextureSizeBox.MaxLength = 3;
			this.matte1TextureSizeBox.Name = "matte1TextureSizeBox";
			this.matte1TextureSizeBox.Size = new System.Drawing.Size(32, 20);
			this.matte1TextureSizeBox.TabIndex = 27;
			this.matte1TextureSizeBox.Text = "10";
			this.toolTip1.SetToolTip(this.matte1TextureSizeBox, "Inner Matte Texture Size (Percent)");
			this.matte1TextureSizeBox.TextChanged += new System.EventHandler(this.matte1TextureSizeBox_TextChanged);
			// 
			// matte1ReliefBar
			// 
			this.matte1ReliefBar.AutoSize = false;
			this.matte1ReliefBar.LargeChange = 10;
			this.matte1ReliefBar.Location = new System.Drawing.Point(16, 40);
			this.matte1ReliefBar.Maximum = 100;
			this.matte1ReliefBar.Minimum = 1;
			this.matte1ReliefBar.Name = "matte1ReliefBar";
			this.matte1ReliefBar.Size = new System.Drawing.Size(104, 45);
			this.matte1ReliefBar.TabIndex = 37;
			this.matte1ReliefBar.TickFrequency = 10;
			this.toolTip1.SetToolTip(this.matte1ReliefBar, "Inner Matte Relief (Texture Depth)");
			this.matte1ReliefBar.Value = 1;
			this.matte1ReliefBar.Scroll += new System.EventHandler(this.matte1ReliefBar_Scroll);
			// 
			// matte1TextureSample
			// 
			this.matte1TextureSample.Location = new System.Drawing.Point(8, 96);
			this.matte1TextureSample.Name = "matte1TextureSample";
			this.matte1TextureSample.Size = new System.Drawing.Size(120, 48);
			this.matte1TextureSample.TabIndex = 38;
			this.matte1TextureSample.TabStop = false;
			// 
			// previewButton
			// 
			this.previewButton.Location = new System.Drawing.Point(96, 472);
			this.previewButton.Name = "previewButton";
			this.previewButton.TabIndex = 10;
			this.previewButton.Text = "Preview";
			this.previewButton.Click += new System.EventHandler(this.previewButton_Click);
			// 
			// label13
			// 
			this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label13.Location = new System.Drawing.Point(48, 80);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(32, 16);
			this.label13.TabIndex = 36;
			this.label13.Text = "Size";
			// 
			// matte2TextureSizeBox
			// 
			this.matte2TextureSizeBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte2TextureSizeBox.Location = new System.Drawing.Point(80, 72);
			this.matte2TextureSizeBox.MaxLength = 3;
			this.matte2TextureSizeBox.Name = "matte2TextureSizeBox";
			this.matte2TextureSizeBox.Size = new System.Drawing.Size(32, 20);
			this.matte2TextureSizeBox.TabIndex = 34;
			this.matte2TextureSizeBox.Text = "10";
			this.toolTip1.SetToolTip(this.matte2TextureSizeBox, "Outer Matte Texture Size (Percent)");
			this.matte2TextureSizeBox.TextChanged += new System.EventHandler(this.matte2TextureSizeBox_TextChanged);
			// 
			// label19
			// 
			this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label19.Location = new System.Drawing.Point(208, 40);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(40, 16);
			this.label19.TabIndex = 30;
			this.label19.Text = "Bevel";
			// 
			// matte2BevelBox
			// 
			this.matte2BevelBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.matte2BevelBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte2BevelBox.Items.AddRange(new object[] {
																"Straight",
																"Small",
																"Medium",
																"Large",
																"Flat"});
			this.matte2BevelBox.Location = new System.Drawing.Point(248, 32);
			this.matte2BevelBox.Name = "matte2BevelBox";
			this.matte2BevelBox.Size = new System.Drawing.Size(80, 21);
			this.matte2BevelBox.TabIndex = 31;
			this.toolTip1.SetToolTip(this.matte2BevelBox, "Outer Matte Bevel Size");
			this.matte2BevelBox.SelectedIndexChanged += new System.EventHandler(this.matte2BevelBox_SelectedIndexChanged);
			// 
			// matte2TextureBox
			// 
			this.matte2TextureBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.matte2TextureBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte2TextureBox.Location = new System.Drawing.Point(16, 16);
			this.matte2TextureBox.Name = "matte2TextureBox";
			this.matte2TextureBox.Size = new System.Drawing.Size(104, 21);
			this.matte2TextureBox.TabIndex = 32;
			this.toolTip1.SetToolTip(this.matte2TextureBox, "Outer Matte Texture");
			this.matte2TextureBox.SelectedIndexChanged += new System.EventHandler(this.matte2TextureBox_SelectedIndexChanged);
			// 
			// matte2ColorButton
			// 
			this.matte2ColorButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte2ColorButton.Location = new System.Drawing.Point(16, 56);
			this.matte2ColorButton.Name = "matte2ColorButton";
			this.matte2ColorButton.Size = new System.Drawing.Size(40, 40);
			this.matte2ColorButton.TabIndex = 8;
			this.matte2ColorButton.Text = "Color";
			this.toolTip1.SetToolTip(this.matte2ColorButton, "Outer Matte Color");
			this.matte2ColorButton.Click += new System.EventHandler(this.matte2ColorButton_Click);
			// 
			// matte2WidthEqHeight
			// 
			this.matte2WidthEqHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte2WidthEqHeight.Location = new System.Drawing.Point(88, 88);
			this.matte2WidthEqHeight.Name = "matte2WidthEqHeight";
			this.matte2WidthEqHeight.Size = new System.Drawing.Size(96, 24);
			this.matte2WidthEqHeight.TabIndex = 5;
			this.matte2WidthEqHeight.Text = "Width = height";
			this.matte2WidthEqHeight.CheckedChanged += new System.EventHandler(this.defaultHandler);
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(128, 64);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 23);
			this.label4.TabIndex = 4;
			this.label4.Text = "Height";
			// 
			// matte2HeightBox
			// 
			this.matte2HeightBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte2HeightBox.Location = new System.Drawing.Point(88, 56);
			this.matte2HeightBox.MaxLength = 3;
			this.matte2HeightBox.Name = "matte2HeightBox";
			this.matte2HeightBox.Size = new System.Drawing.Size(32, 20);
			this.matte2HeightBox.TabIndex = 3;
			this.matte2HeightBox.Text = "0";
			this.toolTip1.SetToolTip(this.matte2HeightBox, "Outer Matte Height (Percent)");
			this.matte2HeightBox.TextChanged += new System.EventHandler(this.defaultHandler);
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(128, 32);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 23);
			this.label5.TabIndex = 2;
			this.label5.Text = "Width";
			// 
			// matte2WidthBox
			// 
			this.matte2WidthBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte2WidthBox.Location = new System.Drawing.Point(88, 24);
			this.matte2WidthBox.MaxLength = 3;
			this.matte2WidthBox.Name = "matte2WidthBox";
			this.matte2WidthBox.Size = new System.Drawing.Size(32, 20);
			this.matte2WidthBox.TabIndex = 1;
			this.matte2WidthBox.Text = "0";
			this.toolTip1.SetToolTip(this.matte2WidthBox, "Outer Matte Width (Percent)");
			this.matte2WidthBox.TextChanged += new System.EventHandler(this.defaultHandler);
			// 
			// matte2ActiveBox
			// 
			this.matte2ActiveBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.matte2ActiveBox.Location = new System.Drawing.Point(16, 16);
			this.matte2ActiveBox.Name = "matte2ActiveBox";
			this.matte2ActiveBox.Size = new System.Drawing.Size(56, 24);
			this.matte2ActiveBox.TabIndex = 0;
			this.matte2ActiveBox.Text = "Active";
			this.matte2ActiveBox.CheckedChanged += new System.EventHandler(this.defaultHandler);
			// 
			// matte2ReliefBar
			// 
			this.matte2ReliefBar.AutoSize = false;
			this.matte2ReliefBar.LargeChange = 10;
			this.matte2ReliefBar.Location = new System.Drawing.Point(16, 40);
			this.matte2ReliefBar.Maximum = 100;
			this.matte2ReliefBar.Minimum = 1;
			this.matte2ReliefBar.Name = "matte2ReliefBar";
			this.matte2ReliefBar.Size = new System.Drawing.Size(104, 45);
			this.matte2ReliefBar.TabIndex = 20;
			this.matte2ReliefBar.TickFrequency = 10;
			this.toolTip1.SetToolTip(this.matte2ReliefBar, "Outer Matte Relief (Texture Depth)");
			this.matte2ReliefBar.Value = 1;
			this.matte2ReliefBar.Scroll += new System.EventHandler(this.matte2ReliefBar_Scroll);
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.label23);
			this.groupBox6.Controls.Add(this.label13);
			this.groupBox6.Controls.Add(this.matte2TextureSizeBox);
			this.groupBox6.Controls.Add(this.matte2ReliefBar);
			this.groupBox6.Controls.Add(this.matte2TextureBox);
			this.groupBox6.Controls.Add(this.matte2TextureSample);
			this.groupBox6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox6.Location = new System.Drawing.Point(336, 8);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(136, 152);
			this.groupBox6.TabIndex = 20;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Texture";
			// 
			// label23
			// 
			this.label23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label23.Location = new System.Drawing.Point(8, 64);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(40, 16);
			this.label23.TabIndex = 40;
			this.label23.Text = "Relief";
			this.label23.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// matte2TextureSample
			// 
			this.matte2TextureSample.Location = new System.Drawing.Point(8, 96);
			this.matte2TextureSample.Name = "matte2TextureSample";
			this.matte2TextureSample.Size = new System.Drawing.Size(120, 48);
			this.matte2TextureSample.TabIndex = 39;
			this.matte2TextureSample.TabStop = false;
			// 
			// frameCompositionBar
			// 
			this.frameCompositionBar.LargeChange = 10;
			this.frameCompositionBar.Location = new System.Drawing.Point(248, 72);
			this.frameCompositionBar.Maximum = 255;
			this.frameCompositionBar.Minimum = 1;
			this.frameCompositionBar.Name = "frameCompositionBar";
			this.frameCompositionBar.Size = new System.Drawing.Size(80, 45);
			this.frameCompositionBar.TabIndex = 27;
			this.frameCompositionBar.TickFrequency = 50;
			this.toolTip1.SetToolTip(this.frameCompositionBar, "Frame Composition (Shininess)");
			this.frameCompositionBar.Value = 1;
			this.frameCompositionBar.Scroll += new System.EventHandler(this.frameCompositionBar_Scroll);
			// 
			// frameStyle
			// 
			this.frameStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.frameStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.frameStyle.Items.AddRange(new object[] {
															"Flat",
															"Sharp",
															"Smooth",
															"Round"});
			this.frameStyle.Location = new System.Drawing.Point(256, 32);
			this.frameStyle.Name = "frameStyle";
			this.frameStyle.Size = new System.Drawing.Size(72, 21);
			this.frameStyle.TabIndex = 13;
			this.toolTip1.SetToolTip(this.frameStyle, "Frame Shape");
			this.frameStyle.SelectedIndexChanged += new System.EventHandler(this.defaultHandler);
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label11.Location = new System.Drawing.Point(200, 120);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(72, 33);
			this.label11.TabIndex = 12;
			this.label11.Text = "Frame Depth";
			// 
			// frameDepthBox
			// 
			this.frameDepthBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.frameDepthBox.Location = new System.Drawing.Point(280, 120);
			this.frameDepthBox.MaxLength = 3;
			this.frameDepthBox.Name = "frameDepthBox";
			this.frameDepthBox.Size = new System.Drawing.Size(32, 20);
			this.frameDepthBox.TabIndex = 11;
			this.frameDepthBox.Text = "0";
			this.frameDepthBox.TextChanged += new System.EventHandler(this.defaultHandler);
			// 
			// frameColorButton
			// 
			this.frameColorButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.frameColorButton.Location = new System.Drawing.Point(16, 56);
			this.frameColorButton.Name = "frameColorButton";
			this.frameColorButton.Size = new System.Drawing.Size(40, 40);
			this.frameColorButton.TabIndex = 8;
			this.frameColorButton.Text = "Color";
			this.frameColorButton.Click += new System.EventHandler(this.frameColorButton_Click);
			// 
			// frameWidthEqHeight
			// 
			this.frameWidthEqHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.frameWidthEqHeight.Location = new System.Drawing.Point(88, 88);
			this.frameWidthEqHeight.Name = "frameWidthEqHeight";
			this.frameWidthEqHeight.Size = new System.Drawing.Size(96, 24);
			this.frameWidthEqHeight.TabIndex = 5;
			this.frameWidthEqHeight.Text = "Width = height";
			this.frameWidthEqHeight.CheckedChanged += new System.EventHandler(this.defaultHandler);
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(128, 64);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(48, 23);
			this.label6.TabIndex = 4;
			this.label6.Text = "Height";
			// 
			// frameHeightBox
			// 
			this.frameHeightBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.frameHeightBox.Location = new System.Drawing.Point(88, 56);
			this.frameHeightBox.MaxLength = 3;
			this.frameHeightBox.Name = "frameHeightBox";
			this.frameHeightBox.Size = new System.Drawing.Size(32, 20);
			this.frameHeightBox.TabIndex = 3;
			this.frameHeightBox.Text = "0";
			this.toolTip1.SetToolTip(this.frameHeightBox, "Frame Height (Percent)");
			this.frameHeightBox.TextChanged += new System.EventHandler(this.defaultHandler);
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.Location = new System.Drawing.Point(128, 32);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(40, 23);
			this.label7.TabIndex = 2;
			this.label7.Text = "Width";
			// 
			// frameWidthBox
			// 
			this.frameWidthBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.frameWidthBox.Location = new System.Drawing.Point(88, 24);
			this.frameWidthBox.MaxLength = 3;
			this.frameWidthBox.Name = "frameWidthBox";
			this.frameWidthBox.Size = new System.Drawing.Size(32, 20);
			this.frameWidthBox.TabIndex = 1;
			this.frameWidthBox.Text = "0";
			this.toolTip1.SetToolTip(this.frameWidthBox, "Frame Width (Percent)");
			this.frameWidthBox.TextChanged += new System.EventHandler(this.defaultHandler);
			// 
			// frameActiveBox
			// 
			this.frameActiveBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.frameActiveBox.Location = new System.Drawing.Point(16, 16);
			this.frameActiveBox.Name = "frameActiveBox";
			this.frameActiveBox.Size = new System.Drawing.Size(56, 24);
			this.frameActiveBox.TabIndex = 0;
			this.frameActiveBox.Text = "Active";
			this.frameActiveBox.CheckedChanged += new System.EventHandler(this.defaultHandler);
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.label24);
			this.groupBox8.Controls.Add(this.frameTextureSizeBox);
			this.groupBox8.Controls.Add(this.label20);
			this.groupBox8.Controls.Add(this.frameTextureBox);
			this.groupBox8.Controls.Add(this.frameReliefBar);
			this.groupBox8.Controls.Add(this.frameTextureSample);
			this.groupBox8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox8.Location = new System.Drawing.Point(336, 8);
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new System.Drawing.Size(136, 152);
			this.groupBox8.TabIndex = 26;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "Texture";
			// 
			// label24
			// 
			this.label24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label24.Location = new System.Drawing.Point(8, 64);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(40, 16);
			this.label24.TabIndex = 41;
			this.label24.Text = "Relief";
			this.label24.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// frameTextureSizeBox
			// 
			this.frameTextureSizeBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.frameTextureSizeBox.Location = new System.Drawing.Point(80, 72);
			this.frameTextureSizeBox.MaxLength = 3;
			this.frameTextureSizeBox.Name = "frameTextureSizeBox";
			this.frameTextureSizeBox.Size = new System.Drawing.Size(32, 20);
			this.frameTextureSizeBox.TabIndex = 27;
			this.frameTextureSizeBox.Text = "10";
			this.toolTip1.SetToolTip(this.frameTextureSizeBox, "Frame Texture Size (Percent)");
			this.frameTextureSizeBox.TextChanged += new System.EventHandler(this.frameTextureSizeBox_TextChanged);
			// 
			// label20
			// 
			this.label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label20.Location = new System.Drawing.Point(48, 80);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(32, 16);
			this.label20.TabIndex = 29;
			this.label20.Text = "Size";
			// 
			// frameTextureBox
			// 
			this.frameTextureBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.frameTextureBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.frameTextureBox.Location = new System.Drawing.Point(16, 16);
			this.frameTextureBox.Name = "frameTextureBox";
			this.frameTextureBox.Size = new System.Drawing.Size(104, 21);
			this.frameTextureBox.TabIndex = 25;
			this.toolTip1.SetToolTip(this.frameTextureBox, "Frame Texture");
			this.frameTextureBox.SelectedIndexChanged += new System.EventHandler(this.frameTextureBox_SelectedIndexChanged);
			// 
			// frameReliefBar
			// 
			this.frameReliefBar.LargeChange = 10;
			this.frameReliefBar.Location = new System.Drawing.Point(16, 40);
			this.frameReliefBar.Maximum = 100;
			this.frameReliefBar.Minimum = 1;
			this.frameReliefBar.Name = "frameReliefBar";
			this.frameReliefBar.Size = new System.Drawing.Size(104, 45);
			this.frameReliefBar.TabIndex = 26;
			this.frameReliefBar.TickFrequency = 10;
			this.toolTip1.SetToolTip(this.frameReliefBar, "Frame Relief (Texture Depth)");
			this.frameReliefBar.Value = 1;
			this.frameReliefBar.Scroll += new System.EventHandler(this.frameReliefBar_Scroll);
			// 
			// frameTextureSample
			// 
			this.frameTextureSample.Location = new System.Drawing.Point(8, 96);
			this.frameTextureSample.Name = "frameTextureSample";
			this.frameTextureSample.Size = new System.Drawing.Size(120, 48);
			this.frameTextureSample.TabIndex = 40;
			this.frameTextureSample.TabStop = false;
			// 
			// frameComposition
			// 
			this.frameComposition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.frameComposition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.frameComposition.Items.AddRange(new object[] {
																  "Matte",
																  "Wood",
																  "Plastic",
																  "Metal"});
			this.frameComposition.Location = new System.Drawing.Point(16, 120);
			this.frameComposition.Name = "frameComposition";
			this.frameComposition.Size = new System.Drawing.Size(72, 21);
			this.frameComposition.TabIndex = 14;
			this.frameComposition.Visible = false;
			this.frameComposition.SelectedIndexChanged += new System.EventHandler(this.defaultHandler);
			// 
			// wallColorButton
			// 
			this.wallColorButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wallColorButton.Location = new System.Drawing.Point(16, 56);
			this.wallColorButton.Name = "wallColorButton";
			this.wallColorButton.Size = new System.Drawing.Size(40, 40);
			this.wallColorButton.TabIndex = 8;
			this.wallColorButton.Text = "Color";
			this.wallColorButton.Click += new System.EventHandler(this.wallColorButton_Click);
			// 
			// wallWidthEqHeight
			// 
			this.wallWidthEqHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wallWidthEqHeight.Location = new System.Drawing.Point(88, 88);
			this.wallWidthEqHeight.Name = "wallWidthEqHeight";
			this.wallWidthEqHeight.Size = new System.Drawing.Size(96, 24);
			this.wallWidthEqHeight.TabIndex = 5;
			this.wallWidthEqHeight.Text = "Width = height";
			this.wallWidthEqHeight.CheckedChanged += new System.EventHandler(this.defaultHandler);
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label8.Location = new System.Drawing.Point(128, 64);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(48, 23);
			this.label8.TabIndex = 4;
			this.label8.Text = "Height";
			// 
			// wallHeightBox
			// 
			this.wallHeightBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wallHeightBox.Location = new System.Drawing.Point(88, 56);
			this.wallHeightBox.MaxLength = 3;
			this.wallHeightBox.Name = "wallHeightBox";
			this.wallHeightBox.Size = new System.Drawing.Size(32, 20);
			this.wallHeightBox.TabIndex = 3;
			this.wallHeightBox.Text = "0";
			this.toolTip1.SetToolTip(this.wallHeightBox, "Wall Height (Percent)");
			this.wallHeightBox.TextChanged += new System.EventHandler(this.defaultHandler);
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label9.Location = new System.Drawing.Point(128, 32);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(48, 23);
			this.label9.TabIndex = 2;
			this.label9.Text = "Width";
			// 
			// wallWidthBox
			// 
			this.wallWidthBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wallWidthBox.Location = new System.Drawing.Point(88, 24);
			this.wallWidthBox.MaxLength = 3;
			this.wallWidthBox.Name = "wallWidthBox";
			this.wallWidthBox.Size = new System.Drawing.Size(32, 20);
			this.wallWidthBox.TabIndex = 1;
			this.wallWidthBox.Text = "0";
			this.toolTip1.SetToolTip(this.wallWidthBox, "Wall Width (Percent)");
			this.wallWidthBox.TextChanged += new System.EventHandler(this.defaultHandler);
			// 
			// wallActiveBox
			// 
			this.wallActiveBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wallActiveBox.Location = new System.Drawing.Point(16, 16);
			this.wallActiveBox.Name = "wallActiveBox";
			this.wallActiveBox.Size = new System.Drawing.Size(56, 24);
			this.wallActiveBox.TabIndex = 0;
			this.wallActiveBox.Text = "Active";
			this.wallActiveBox.CheckedChanged += new System.EventHandler(this.defaultHandler);
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.label25);
			this.groupBox7.Controls.Add(this.label15);
			this.groupBox7.Controls.Add(this.wallTextureSizeBox);
			this.groupBox7.Controls.Add(this.wallReliefBar);
			this.groupBox7.Controls.Add(this.wallTextureBox);
			this.groupBox7.Controls.Add(this.wallTextureSample);
			this.groupBox7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox7.Location = new System.Drawing.Point(336, 8);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(136, 152);
			this.groupBox7.TabIndex = 21;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "Texture";
			// 
			// label25
			// 
			this.label25.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label25.Location = new System.Drawing.Point(8, 64);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(40, 16);
			this.label25.TabIndex = 42;
			this.label25.Text = "Relief";
			this.label25.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label15
			// 
			this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label15.Location = new System.Drawing.Point(48, 80);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(32, 16);
			this.label15.TabIndex = 24;
			this.label15.Text = "Size";
			// 
			// wallTextureSizeBox
			// 
			this.wallTextureSizeBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wallTextureSizeBox.Location = new System.Drawing.Point(80, 72);
			this.wallTextureSizeBox.MaxLength = 3;
			this.wallTextureSizeBox.Name = "wallTextureSizeBox";
			this.wallTextureSizeBox.Size = new System.Drawing.Size(32, 20);
			this.wallTextureSizeBox.TabIndex = 22;
			this.wallTextureSizeBox.Text = "10";
			this.toolTip1.SetToolTip(this.wallTextureSizeBox, "Wall Texture Size (Percent)");
			this.wallTextureSizeBox.TextChanged += new System.EventHandler(this.wallTextureSizeBox_TextChanged);
			// 
			// wallReliefBar
			// 
			this.wallReliefBar.LargeChange = 10;
			this.wallReliefBar.Location = new System.Drawing.Point(16, 40);
			this.wallReliefBar.Maximum = 100;
			this.wallReliefBar.Minimum = 1;
			this.wallReliefBar.Name = "wallReliefBar";
			this.wallReliefBar.Size = new System.Drawing.Size(104, 45);
			this.wallReliefBar.TabIndex = 25;
			this.wallReliefBar.TickFrequency = 10;
			this.toolTip1.SetToolTip(this.wallReliefBar, "Wall Relief (Texture Depth)");
			this.wallReliefBar.Value = 1;
			this.wallReliefBar.Scroll += new System.EventHandler(this.wallReliefBar_Scroll);
			// 
			// wallTextureBox
			// 
			this.wallTextureBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.wallTextureBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wallTextureBox.Location = new System.Drawing.Point(16, 16);
			this.wallTextureBox.Name = "wallTextureBox";
			this.wallTextureBox.Size = new System.Drawing.Size(104, 21);
			this.wallTextureBox.TabIndex = 20;
			this.toolTip1.SetToolTip(this.wallTextureBox, "Wall Texture");
			this.wallTextureBox.SelectedIndexChanged += new System.EventHandler(this.wallTextureBox_SelectedIndexChanged);
			// 
			// wallTextureSample
			// 
			this.wallTextureSample.Location = new System.Drawing.Point(8, 96);
			this.wallTextureSample.Name = "wallTextureSample";
			this.wallTextureSample.Size = new System.Drawing.Size(120, 48);
			this.wallTextureSample.TabIndex = 41;
			this.wallTextureSample.TabStop = false;
			// 
			// displayPanel
			// 
			this.displayPanel.Location = new System.Drawing.Point(16, 240);
			this.displayPanel.Name = "displayPanel";
			this.displayPanel.Size = new System.Drawing.Size(272, 224);
			this.displayPanel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.displayPanel.TabIndex = 14;
			this.displayPanel.TabStop = false;
			// 
			// batchSettingsBox
			// 
			this.batchSettingsBox.Controls.Add(this.dontQueryButton);
			this.batchSettingsBox.Controls.Add(this.queryPerImageButton);
			this.batchSettingsBox.Controls.Add(this.queryOnceButton);
			this.batchSettingsBox.Location = new System.Drawing.Point(296, 272);
			this.batchSettingsBox.Name = "batchSettingsBox";
			this.batchSettingsBox.Size = new System.Drawing.Size(200, 104);
			this.batchSettingsBox.TabIndex = 15;
			this.batchSettingsBox.TabStop = false;
			this.batchSettingsBox.Text = "Batch Settings";
			// 
			// dontQueryButton
			// 
			this.dontQueryButton.Location = new System.Drawing.Point(16, 24);
			this.dontQueryButton.Name = "dontQueryButton";
			this.dontQueryButton.Size = new System.Drawing.Size(176, 24);
			this.dontQueryButton.TabIndex = 2;
			this.dontQueryButton.Text = "Don\'t Query (Constant Values)";
			// 
			// queryPerImageButton
			// 
			this.queryPerImageButton.Location = new System.Drawing.Point(16, 72);
			this.queryPerImageButton.Name = "queryPerImageButton";
			this.queryPerImageButton.Size = new System.Drawing.Size(120, 24);
			this.queryPerImageButton.TabIndex = 1;
			this.queryPerImageButton.Text = "Query Per Image";
			// 
			// queryOnceButton
			// 
			this.queryOnceButton.Location = new System.Drawing.Point(16, 48);
			this.queryOnceButton.Name = "queryOnceButton";
			this.queryOnceButton.TabIndex = 0;
			this.queryOnceButton.Text = "Query Once";
			// 
			// shadowBar
			// 
			this.shadowBar.Location = new System.Drawing.Point(16, 16);
			this.shadowBar.Maximum = 250;
			this.shadowBar.Name = "shadowBar";
			this.shadowBar.Size = new System.Drawing.Size(104, 45);
			this.shadowBar.SmallChange = 2;
			this.shadowBar.TabIndex = 16;
			this.shadowBar.TickFrequency = 25;
			this.toolTip1.SetToolTip(this.shadowBar, "The darkness of the shadow");
			this.shadowBar.Scroll += new System.EventHandler(this.defaultHandler);
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label10.Location = new System.Drawing.Point(16, 64);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(96, 23);
			this.label10.TabIndex = 17;
			this.label10.Text = "Shadow Darkness";
			this.toolTip1.SetToolTip(this.label10, "Shadow Darkness");
			// 
			// reflectionButton
			// 
			this.reflectionButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.reflectionButton.Location = new System.Drawing.Point(152, 88);
			this.reflectionButton.Name = "reflectionButton";
			this.reflectionButton.Size = new System.Drawing.Size(96, 32);
			this.reflectionButton.TabIndex = 19;
			this.reflectionButton.Text = "Glass Reflection Image";
			this.toolTip1.SetToolTip(this.reflectionButton, "Use this button to set the image to be reflected in the glass.  Choose cancel for" +
				" no reflection.");
			this.reflectionButton.Click += new System.EventHandler(this.reflectionButton_Click);
			// 
			// reflectionReliefBar
			// 
			this.reflectionReliefBar.LargeChange = 10;
			this.reflectionReliefBar.Location = new System.Drawing.Point(144, 16);
			this.reflectionReliefBar.Maximum = 100;
			this.reflectionReliefBar.Minimum = 1;
			this.reflectionReliefBar.Name = "reflectionReliefBar";
			this.reflectionReliefBar.Size = new System.Drawing.Size(104, 45);
			this.reflectionReliefBar.TabIndex = 27;
			this.reflectionReliefBar.TickFrequency = 10;
			this.toolTip1.SetToolTip(this.reflectionReliefBar, "Reflection Amount (Translucence)");
			this.reflectionReliefBar.Value = 1;
			this.reflectionReliefBar.Scroll += new System.EventHandler(this.reflectionReliefBar_Scroll);
			// 
			// paperTextureSizeBox
			// 
			this.paperTextureSizeBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.paperTextureSizeBox.Location = new System.Drawing.Point(80, 72);
			this.paperTextureSizeBox.MaxLength = 3;
			this.paperTextureSizeBox.Name = "paperTextureSizeBox";
			this.paperTextureSizeBox.Size = new System.Drawing.Size(32, 20);
			this.paperTextureSizeBox.TabIndex = 27;
			this.paperTextureSizeBox.Text = "10";
			this.toolTip1.SetToolTip(this.paperTextureSizeBox, "Main Picture Texture Size (Percent)");
			this.paperTextureSizeBox.TextChanged += new System.EventHandler(this.paperTextureSizeBox_TextChanged);
			// 
			// paperTextureBox
			// 
			this.paperTextureBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.paperTextureBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.paperTextureBox.Location = new System.Drawing.Point(16, 16);
			this.paperTextureBox.Name = "paperTextureBox";
			this.paperTextureBox.Size = new System.Drawing.Size(104, 21);
			this.paperTextureBox.TabIndex = 25;
			this.toolTip1.SetToolTip(this.paperTextureBox, "Main Picture Texture");
			this.paperTextureBox.SelectedIndexChanged += new System.EventHandler(this.paperTextureBox_SelectedIndexChanged);
			// 
			// paperTextureReliefBar
			// 
			this.paperTextureReliefBar.LargeChange = 10;
			this.paperTextureReliefBar.Location = new System.Drawing.Point(16, 40);
			this.paperTextureReliefBar.Maximum = 100;
			this.paperTextureReliefBar.Minimum = 1;
			this.paperTextureReliefBar.Name = "paperTextureReliefBar";
			this.paperTextureReliefBar.Size = new System.Drawing.Size(104, 45);
			this.paperTextureReliefBar.TabIndex = 26;
			this.paperTextureReliefBar.TickFrequency = 10;
			this.toolTip1.SetToolTip(this.paperTextureReliefBar, "Main Picture Relief (Texture Depth)");
			this.paperTextureReliefBar.Value = 1;
			this.paperTextureReliefBar.Scroll += new System.EventHandler(this.paperTextureReliefBar_Scroll);
			// 
			// label21
			// 
			this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label21.Location = new System.Drawing.Point(152, 56);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(96, 24);
			this.label21.TabIndex = 31;
			this.label21.Text = "Glass Reflectiveness";
			this.label21.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.toolTip1.SetToolTip(this.label21, "Reflection Relief");
			// 
			// groupBox9
			// 
			this.groupBox9.Controls.Add(this.label26);
			this.groupBox9.Controls.Add(this.paperTextureSizeBox);
			this.groupBox9.Controls.Add(this.label14);
			this.groupBox9.Controls.Add(this.paperTextureBox);
			this.groupBox9.Controls.Add(this.paperTextureReliefBar);
			this.groupBox9.Controls.Add(this.paperTextureSample);
			this.groupBox9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox9.Location = new System.Drawing.Point(336, 8);
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.Size = new System.Drawing.Size(136, 152);
			this.groupBox9.TabIndex = 30;
			this.groupBox9.TabStop = false;
			this.groupBox9.Text = "Print Texture";
			// 
			// label26
			// 
			this.label26.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label26.Location = new System.Drawing.Point(8, 64);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(40, 16);
			this.label26.TabIndex = 43;
			this.label26.Text = "Relief";
			this.label26.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label14
			// 
			this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label14.Location = new System.Drawing.Point(48, 80);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(32, 16);
			this.label14.TabIndex = 29;
			this.label14.Text = "Size";
			// 
			// paperTextureSample
			// 
			this.paperTextureSample.Location = new System.Drawing.Point(8, 96);
			this.paperTextureSample.Name = "paperTextureSample";
			this.paperTextureSample.Size = new System.Drawing.Size(120, 48);
			this.paperTextureSample.TabIndex = 42;
			this.paperTextureSample.TabStop = false;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.matte1Page);
			this.tabControl1.Controls.Add(this.matte2Page);
			this.tabControl1.Controls.Add(this.framePage);
			this.tabControl1.Controls.Add(this.wallPage);
			this.tabControl1.Controls.Add(this.otherPage);
			this.tabControl1.Location = new System.Drawing.Point(8, 40);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(488, 192);
			this.tabControl1.TabIndex = 31;
			// 
			// matte1Page
			// 
			this.matte1Page.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.matte1Page.Controls.Add(this.matte1ActiveBox);
			this.matte1Page.Controls.Add(this.matte1WidthEqHeight);
			this.matte1Page.Controls.Add(this.matte1WidthBox);
			this.matte1Page.Controls.Add(this.matte1TextureGroupBox);
			this.matte1Page.Controls.Add(this.matte1BevelBox);
			this.matte1Page.Controls.Add(this.label3);
			this.matte1Page.Controls.Add(this.label12);
			this.matte1Page.Controls.Add(this.matte1ColorButton);
			this.matte1Page.Controls.Add(this.matte1HeightBox);
			this.matte1Page.Controls.Add(this.label2);
			this.matte1Page.Location = new System.Drawing.Point(4, 22);
			this.matte1Page.Name = "matte1Page";
			this.matte1Page.Size = new System.Drawing.Size(480, 166);
			this.matte1Page.TabIndex = 0;
			this.matte1Page.Text = "Inner Matte";
			// 
			// matte2Page
			// 
			this.matte2Page.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.matte2Page.Controls.Add(this.label5);
			this.matte2Page.Controls.Add(this.matte2WidthBox);
			this.matte2Page.Controls.Add(this.matte2ActiveBox);
			this.matte2Page.Controls.Add(this.groupBox6);
			this.matte2Page.Controls.Add(this.label19);
			this.matte2Page.Controls.Add(this.matte2BevelBox);
			this.matte2Page.Controls.Add(this.matte2ColorButton);
			this.matte2Page.Controls.Add(this.matte2WidthEqHeight);
			this.matte2Page.Controls.Add(this.label4);
			this.matte2Page.Controls.Add(this.matte2HeightBox);
			this.matte2Page.Location = new System.Drawing.Point(4, 22);
			this.matte2Page.Name = "matte2Page";
			this.matte2Page.Size = new System.Drawing.Size(480, 166);
			this.matte2Page.TabIndex = 1;
			this.matte2Page.Text = "Outer Matte";
			// 
			// framePage
			// 
			this.framePage.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.framePage.Controls.Add(this.label18);
			this.framePage.Controls.Add(this.label17);
			this.framePage.Controls.Add(this.groupBox8);
			this.framePage.Controls.Add(this.label6);
			this.framePage.Controls.Add(this.frameHeightBox);
			this.framePage.Controls.Add(this.label7);
			this.framePage.Controls.Add(this.frameWidthBox);
			this.framePage.Controls.Add(this.frameActiveBox);
			this.framePage.Controls.Add(this.frameCompositionBar);
			this.framePage.Controls.Add(this.frameStyle);
			this.framePage.Controls.Add(this.label11);
			this.framePage.Controls.Add(this.frameDepthBox);
			this.framePage.Controls.Add(this.frameColorButton);
			this.framePage.Controls.Add(this.frameWidthEqHeight);
			this.framePage.Controls.Add(this.frameComposition);
			this.framePage.Location = new System.Drawing.Point(4, 22);
			this.framePage.Name = "framePage";
			this.framePage.Size = new System.Drawing.Size(480, 166);
			this.framePage.TabIndex = 2;
			this.framePage.Text = "Frame";
			// 
			// label18
			// 
			this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label18.Location = new System.Drawing.Point(200, 72);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(48, 24);
			this.label18.TabIndex = 32;
			this.label18.Text = "Frame Shine";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label17
			// 
			this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label17.Location = new System.Drawing.Point(208, 32);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(40, 24);
			this.label17.TabIndex = 31;
			this.label17.Text = "Frame Style";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// wallPage
			// 
			this.wallPage.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.wallPage.Controls.Add(this.groupBox7);
			this.wallPage.Controls.Add(this.wallActiveBox);
			this.wallPage.Controls.Add(this.wallWidthBox);
			this.wallPage.Controls.Add(this.label9);
			this.wallPage.Controls.Add(this.wallHeightBox);
			this.wallPage.Controls.Add(this.label8);
			this.wallPage.Controls.Add(this.wallWidthEqHeight);
			this.wallPage.Controls.Add(this.wallColorButton);
			this.wallPage.Location = new System.Drawing.Point(4, 22);
			this.wallPage.Name = "wallPage";
			this.wallPage.Size = new System.Drawing.Size(480, 166);
			this.wallPage.TabIndex = 3;
			this.wallPage.Text = "Wall";
			// 
			// otherPage
			// 
			this.otherPage.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.otherPage.Controls.Add(this.reflectionFileLabel);
			this.otherPage.Controls.Add(this.label21);
			this.otherPage.Controls.Add(this.reflectionReliefBar);
			this.otherPage.Controls.Add(this.label10);
			this.otherPage.Controls.Add(this.shadowBar);
			this.otherPage.Controls.Add(this.groupBox9);
			this.otherPage.Controls.Add(this.reflectionButton);
			this.otherPage.Location = new System.Drawing.Point(4, 22);
			this.otherPage.Name = "otherPage";
			this.otherPage.Size = new System.Drawing.Size(480, 166);
			this.otherPage.TabIndex = 4;
			this.otherPage.Text = "Other";
			// 
			// reflectionFileLabel
			// 
			this.reflectionFileLabel.Location = new System.Drawing.Point(136, 128);
			this.reflectionFileLabel.Name = "reflectionFileLabel";
			this.reflectionFileLabel.Size = new System.Drawing.Size(128, 32);
			this.reflectionFileLabel.TabIndex = 32;
			this.reflectionFileLabel.Text = "None";
			this.reflectionFileLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// FrameEditor
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(224)), ((System.Byte)(192)));
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(505, 511);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.batchSettingsBox);
			this.Controls.Add(this.displayPanel);
			this.Controls.Add(this.previewButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FrameEditor";
			this.ShowInTaskbar = false;
			this.Text = "FrameEditor";
			this.matte1TextureGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.matte1ReliefBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.matte2ReliefBar)).EndInit();
			this.groupBox6.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.frameCompositionBar)).EndInit();
			this.groupBox8.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.frameReliefBar)).EndInit();
			this.groupBox7.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.wallReliefBar)).EndInit();
			this.batchSettingsBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.shadowBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.reflectionReliefBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.paperTextureReliefBar)).EndInit();
			this.groupBox9.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.matte1Page.ResumeLayout(false);
			this.matte2Page.ResumeLayout(false);
			this.framePage.ResumeLayout(false);
			this.wallPage.ResumeLayout(false);
			this.otherPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Rebuilds the thumbnail from the current control values. A fresh Framer is filled by
		/// stuffObj so the edited framer is untouched, then a copy of renderingImage is passed to
		/// action.Simple_Doit and the result is letterboxed into the panel.
		/// </summary>
		private void renderDisplayPanel()
		{
			// Guards against renders while unstuffObj is still loading controls.
			if (!displayActive) return;
			try
			{
				Framer newFramer = new Framer();
				stuffObj(newFramer);
				// The action receives its own copy, so renderingImage is reused intact on the next
				// render; the copy is disposed afterwards.
				Image sourceCopy = new Bitmap(renderingImage);
				Image displayImage = action.Simple_Doit( sourceCopy, newFramer );
				Image renderPanel = new Bitmap(displayPanel.Width, displayPanel.Height);
				Graphics g = Graphics.FromImage(renderPanel);
				g.Clear(displayPanel.BackColor);
				// Compares aspect ratios to choose which side fills the panel. For a 272x224 panel
				// (ratio 1.21) and a 300x200 result (ratio 1.5), the else branch runs: s = 272/300
				// = 0.907, the drawn height is 181, and y = (224 - 181) / 2 = 21.
				if ((float) displayPanel.Width / displayPanel.Height > (float)displayImage.Width / displayImage.Height)
				{
					// Taller-than-panel case, such as a 200x300 result: s = 224/300 = 0.747, the
					// drawn width is 149, and x = (272 - 149) / 2 = 61, which centers it
					// horizontally.
					float s = (float) displayPanel.Height / displayImage.Height;
					g.DrawImage(displayImage, new Rectangle((displayPanel.Width - (int)(displayImage.Width * s))/2, 0, (int)(displayImage.Width * s), (int)(displayImage.Height * s)));
				}
				else
				{
					float s = (float) displayPanel.Width / displayImage.Width;
					g.DrawImage(displayImage, new Rectangle(0, (displayPanel.Height - (int)(displayImage.Height * s))/2, (int)(displayImage.Width * s), (int)(displayImage.Height * s)));
				}
				// The new bitmap is assigned before the old one is disposed, so the PictureBox
				// never holds a disposed image.
				Image previousPanel = displayPanel.Image;
				displayPanel.Image = renderPanel;
				if (previousPanel != null) previousPanel.Dispose();
				g.Dispose();
				displayImage.Dispose();
				// Any failure while rendering, such as incomplete settings, is swallowed and the
				// previous thumbnail stays visible.
				sourceCopy.Dispose();
			}
			catch {}
		}

		/// <summary>
		/// Pops up the named-color menu at the button's top-left corner. Named picks go to
		/// matte1ColorClick, and "Other" goes to matte1OtherColorClick.
		/// </summary>
		private void matte1ColorButton_Click(object sender, System.EventArgs e)
		{
			EventHandler standardHandler = new EventHandler(matte1ColorClick);
			EventHandler otherHandler = new EventHandler(matte1OtherColorClick);
			ContextMenu colorMenu = createColorMenu(matte1ColorButton, standardHandler, otherHandler);
			colorMenu.Show(matte1ColorButton, new Point(0, 0));
		}

		/// <summary>
		/// Builds a color menu for a button: an ordinary "Other" item first, then one owner-drawn
		/// item per KnownColor after Transparent. The item whose name matches the button's current
		/// known color is checked.
		/// </summary>
		private ContextMenu createColorMenu(Control button, EventHandler clickhandler, EventHandler otherhandler)
		{
			ContextMenu colorMenu = new ContextMenu();
			KnownColor[] knownColorArray = (KnownColor[]) Enum.GetValues(typeof(KnownColor));
			MeasureItemEventHandler measure = new MeasureItemEventHandler(measureColorItem);
			DrawItemEventHandler draw = new DrawItemEventHandler(drawColorItem);
			bool includeColor = false;
			string buttonColorName = "";
			// Only a known color has a name to match; a custom color leaves the name empty, which
			// checks "Other" instead.
			if (button.BackColor.IsKnownColor) buttonColorName = button.BackColor.Name;

			MenuItem otherItem = new MenuItem("Other");
			colorMenu.MenuItems.Add(otherItem);
			otherItem.Click += otherhandler;
			otherItem.OwnerDraw = false;
			if (buttonColorName == "") otherItem.Checked = true;
			else otherItem.Checked = false;

			foreach (KnownColor kc in knownColorArray)
			{
				string itemName = Color.FromKnownColor(kc).Name;
				// Skips every enum value up to and including Transparent, so only the colors after
				// it in KnownColor are listed.
				if (!includeColor)
				{
					if (itemName == "Transparent") includeColor = true;
					continue;
				}
				// The item text is the color name, which the click handlers and drawColorItem turn
				// back into a color with Color.FromName.
				MenuItem colorItem = new MenuItem(itemName);
				colorMenu.MenuItems.Add(colorItem);
				colorItem.Click += clickhandler;
				colorItem.OwnerDraw = true;
				colorItem.MeasureItem += measure;
				colorItem.DrawItem += draw;
				if (itemName == buttonColorName) colorItem.Checked = true;
				else colorItem.Checked = false;
			}

			return colorMenu;
		}
        
		/// <summary>
		/// Applies the named color, refreshes the thumbnail, then repaints the inner matte swatch.
		/// A size box that will not parse leaves the percent at -1, which renderSampleTexture
		/// treats as no scaling.
		/// </summary>
		void matte1ColorClick(object obj, EventArgs args)
		{
			MenuItem colorItem = (MenuItem)obj;
			matte1ColorButton.BackColor = Color.FromName(colorItem.Text);
			renderDisplayPanel();

			int matte1Percent = -1;
			try { matte1Percent = Math.Min(Int32.Parse(matte1TextureSizeBox.Text), 150); }
			catch {}
			matte1TextureSample.Image = renderSampleTexture(matte1, matte1TextureSample.Image, matte1TextureBox.Text, matte1ColorButton.BackColor, matte1ReliefBar.Value, matte1TextureSample.Width, matte1TextureSample.Height, matte1Percent);
		}

		/// <summary>
		/// Outer-matte counterpart of matte1ColorClick: named color, thumbnail render, then swatch
		/// repaint.
		/// </summary>
		void matte2ColorClick(object obj, EventArgs args)
		{
			MenuItem colorItem = (MenuItem)obj;
			matte2ColorButton.BackColor = Color.FromName(colorItem.Text);
			renderDisplayPanel();

			int matte2Percent = -1;
			try { matte2Percent = Math.Min(Int32.Parse(matte2TextureSizeBox.Text), 150); }
			catch {}
			matte2TextureSample.Image = renderSampleTexture(matte2, matte2TextureSample.Image, matte2TextureBox.Text, matte2ColorButton.BackColor, matte2ReliefBar.Value, matte2TextureSample.Width, matte2TextureSample.Height, matte2Percent);
		}
		
		/// <summary>
		/// Frame counterpart of matte1ColorClick, using the frame's texture, relief and size
		/// controls.
		/// </summary>
		void frameColorClick(object obj, EventArgs args)
		{
			MenuItem colorItem = (MenuItem)obj;
			frameColorButton.BackColor = Color.FromName(colorItem.Text);
			renderDisplayPanel();

			int framePercent = -1;
			try { framePercent = Math.Min(Int32.Parse(frameTextureSizeBox.Text), 150); }
			catch {}
			frameTextureSample.Image = renderSampleTexture(frame, frameTextureSample.Image, frameTextureBox.Text, frameColorButton.BackColor, frameReliefBar.Value, frameTextureSample.Width, frameTextureSample.Height, framePercent);
		}

		/// <summary>
		/// Wall counterpart of matte1ColorClick, using the wall's texture, relief and size
		/// controls.
		/// </summary>
		void wallColorClick(object obj, EventArgs args)
		{
			MenuItem colorItem = (MenuItem)obj;
			wallColorButton.BackColor = Color.FromName(colorItem.Text);
			renderDisplayPanel();

			int wallPercent = -1;
			try { wallPercent = Math.Min(Int32.Parse(wallTextureSizeBox.Text), 150); }
			catch {}
			wallTextureSample.Image = renderSampleTexture(wall, wallTextureSample.Image, wallTextureBox.Text, wallColorButton.BackColor, wallReliefBar.Value, wallTextureSample.Width, wallTextureSample.Height, wallPercent);
		}

		/// <summary>
		/// Opens the full color dialog for the inner matte, then repaints its swatch whether or not
		/// a color was chosen.
		/// </summary>
		void matte1OtherColorClick(object obj, EventArgs args)
		{
			otherColorClick(obj, args, matte1ColorButton);
			int matte1Percent = -1;
			try { matte1Percent = Math.Min(Int32.Parse(matte1TextureSizeBox.Text), 150); }
			catch {}
			matte1TextureSample.Image = renderSampleTexture(matte1, matte1TextureSample.Image, matte1TextureBox.Text, matte1ColorButton.BackColor, matte1ReliefBar.Value, matte1TextureSample.Width, matte1TextureSample.Height, matte1Percent);
	
		}

		void matte2OtherColorClick(object obj, EventArgs args)
		{
			otherColorClick(obj, args, matte2ColorButton);
			int matte2Percent = -1;
			try { matte2Percent = Math.Min(Int32.Parse(matte2TextureSizeBox.Text), 150); }
			catch {}
			matte2TextureSample.Image = renderSampleTexture(matte2, matte2TextureSample.Image, matte2TextureBox.Text, matte2ColorButton.BackColor, matte2ReliefBar.Value, matte2TextureSample.Width, matte2TextureSample.Height, matte2Percent);
	
		}

		void frameOtherColorClick(object obj, EventArgs args)
		{
			otherColorClick(obj, args, frameColorButton);
			int framePercent = -1;
			try { framePercent = Math.Min(Int32.Parse(frameTextureSizeBox.Text), 150); }
			catch {}
			frameTextureSample.Image = renderSampleTexture(frame, frameTextureSample.Image, frameTextureBox.Text, frameColorButton.BackColor, frameReliefBar.Value, frameTextureSample.Width, frameTextureSample.Height, framePercent);
	
		}

		void wallOtherColorClick(object obj, EventArgs args)
		{
			otherColorClick(obj, args, wallColorButton);
			int wallPercent = -1;
			try { wallPercent = Math.Min(Int32.Parse(wallTextureSizeBox.Text), 150); }
			catch {}
			wallTextureSample.Image = renderSampleTexture(wall, wallTextureSample.Image, wallTextureBox.Text, wallColorButton.BackColor, wallReliefBar.Value, wallTextureSample.Width, wallTextureSample.Height, wallPercent);
	
		}

		/// <summary>
		/// Packs a color with red in the low byte, as ColorDialog.CustomColors expects. For
		/// example, R=255, G=128, B=0 gives 255 + 32768 + 0 = 33023.
		/// </summary>
		private int colorToInt(Color c)
		{
			return(c.R + (c.G<<8) + (c.B<<16));
		}

		/// <summary>
		/// Shows a full color dialog seeded with the button's color. When a picture is loaded, the
		/// 16 custom-color slots are filled from it; on OK the button color changes and the
		/// thumbnail re-renders, and on cancel nothing changes.
		/// </summary>
		void otherColorClick(object obj, EventArgs args, Control button)
		{
			// Show the color dialog.
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = button.BackColor;
			colorDialog.FullOpen = true;

			if (currentImage != null)
			{
				int numColors = 4;
				int step = 1;
				int offset = 0;
				// Resizing the full picture to 4x4 gives 16 pixels, each standing for one
				// sixteenth of the image.
				Bitmap bm = new Bitmap(currentImage, new Size(numColors, numColors));
				int[] custColors = new int[16];
				// Slots are filled column by column: slot index = x * 4 + y, so slot 6 is the
				// pixel at x = 1, y = 2.
				custColors[0] = colorToInt(bm.GetPixel(offset, offset));
				custColors[1] = colorToInt(bm.GetPixel(offset, step + offset));
				custColors[2] = colorToInt(bm.GetPixel(offset, 2 * step + offset));
				custColors[3] = colorToInt(bm.GetPixel(offset, 3 * step + offset));
				custColors[4] = colorToInt(bm.GetPixel(step + offset, offset));
				custColors[5] = colorToInt(bm.GetPixel(step + offset, step + offset));
				custColors[6] = colorToInt(bm.GetPixel(step + offset, 2 * step + offset));
				custColors[7] = colorToInt(bm.GetPixel(step + offset, 3 * step + offset));
				custColors[8] = colorToInt(bm.GetPixel(2 * step + offset, offset));
				custColors[9] = colorToInt(bm.GetPixel(2 * step + offset, step + offset));
				custColors[10] = colorToInt(bm.GetPixel(2 * step + offset, 2 * step + offset));
				custColors[11] = colorToInt(bm.GetPixel(2 * step + offset, 3 * step + offset));
				custColors[12] = colorToInt(bm.GetPixel(3 * step + offset, offset));
				custColors[13] = colorToInt(bm.GetPixel(3 * step + offset, step + offset));
				custColors[14] = colorToInt(bm.GetPixel(3 * step + offset, 2 * step + offset));
				custColors[15] = colorToInt(bm.GetPixel(3 * step + offset, 3 * step + offset));
				
				colorDialog.CustomColors = custColors;
				bm.Dispose();
			}

			if (colorDialog.ShowDialog(this) == DialogResult.OK)
			{
				button.BackColor = colorDialog.Color;
				renderDisplayPanel();
			}
			colorDialog.Dispose();
		}

		/// <summary>
		/// Sizes an owner-drawn item as its text plus one check-glyph width, scaled to the text
		/// height. With a 13x13 check size and 16-pixel text, 16 is added to the width.
		/// </summary>
		void measureColorItem(object obj, MeasureItemEventArgs args)
		{
			MenuItem item = (MenuItem)obj;

			SizeF sizef = args.Graphics.MeasureString(item.Text, menuFont);
			args.ItemWidth = (int)Math.Ceiling(sizef.Width);
			args.ItemHeight = (int)Math.Ceiling(sizef.Height);

			args.ItemWidth += SystemInformation.MenuCheckSize.Width * args.ItemHeight / 
				SystemInformation.MenuCheckSize.Height;
		}

		void drawColorItem(object obj, DrawItemEventArgs args)
		{
			MenuItem item = (MenuItem)obj;
			Graphics g = args.Graphics;
			Brush txtBrush;
			Rectangle txtRect = args.Bounds;
			Rectangle glyphRect = args.Bounds;

			// The glyph box is scaled to keep the check mark's aspect ratio at the item height.
			// The text starts two glyph widths in: the first slot holds the check mark and the
			// second holds the color swatch.
			glyphRect.Width = SystemInformation.MenuCheckSize.Width *
				glyphRect.Height / SystemInformation.MenuCheckSize.Height;
			txtRect.X += 2 * glyphRect.Width;

			args.DrawBackground();

			if ((args.State & DrawItemState.Checked) != 0)
			{
				ControlPaint.DrawMenuGlyph(g, glyphRect, MenuGlyph.Checkmark);
			}

			// Selected items use highlight text so the name stays readable over the highlighted
			// background drawn by DrawBackground.
			if ((args.State & DrawItemState.Selected) != 0)
			{
				txtBrush = SystemBrushes.HighlightText;
			}
			else
			{
				txtBrush = SystemBrushes.FromSystemColor(SystemColors.MenuText);
			}

			g.DrawString(item.Text, menuFont, txtBrush, txtRect);

			// The swatch is filled with the color named by the item's own text, one glyph width to
			// the right of the check slot.
			Brush newBrush = new SolidBrush(Color.FromName(item.Text));
			glyphRect.Offset(glyphRect.Width, 0);
			g.FillRectangle(newBrush, glyphRect);
			newBrush.Dispose();
		}

		private void matte1ActiveBox_CheckedChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
		}

		private void matte1WidthEqHeight_CheckedChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
		}

		/// <summary>
		/// Preview uses a throwaway Framer, so it never changes the edited settings. With no
		/// picture it defers to action.preview; otherwise it renders the full-size picture, not the
		/// thumbnail copy.
		/// </summary>
		private void previewButton_Click(object sender, System.EventArgs e)
		{
			Framer newFramer = new Framer();
			stuffObj(newFramer);
			if (currentImage == null)
			{
				action.preview(newFramer);
				return;
			}
			Image testImage = action.Simple_Doit( currentImage, newFramer );
			action.view(testImage);
		}

		/// <summary>
		/// Runs before the dialog closes with DialogResult.OK, copying the controls into the framer
		/// passed to the constructor.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			stuffObj(framer);
		}

		private void matte2ColorButton_Click(object sender, System.EventArgs e)
		{
			EventHandler standardHandler = new EventHandler(matte2ColorClick);
			EventHandler otherHandler = new EventHandler(matte2OtherColorClick);
			ContextMenu colorMenu = createColorMenu(matte2ColorButton, standardHandler, otherHandler);
			colorMenu.Show(matte2ColorButton, new Point(0, 0));
		}

		private void frameColorButton_Click(object sender, System.EventArgs e)
		{
			EventHandler standardHandler = new EventHandler(frameColorClick);
			EventHandler otherHandler = new EventHandler(frameOtherColorClick);
			ContextMenu colorMenu = createColorMenu(frameColorButton, standardHandler, otherHandler);
			colorMenu.Show(frameColorButton, new Point(0, 0));
		}

		private void wallColorButton_Click(object sender, System.EventArgs e)
		{
			EventHandler standardHandler = new EventHandler(wallColorClick);
			EventHandler otherHandler = new EventHandler(wallOtherColorClick);
			ContextMenu colorMenu = createColorMenu(wallColorButton, standardHandler, otherHandler);
			colorMenu.Show(wallColorButton, new Point(0, 0));
		}

		/// <summary>
		/// Shared change handler for controls that need only a thumbnail refresh and no swatch
		/// repaint.
		/// </summary>
		private void defaultHandler(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
		}

		/// <summary>
		/// Opens the help page in the default browser. When the Mono runtime type is present, the
		/// page is launched through xdg-open with the address quoted.
		/// </summary>
		private void helpButton_Click(object sender, System.EventArgs e)
		{
			string address = "http://www.photoutilities.example/DPU/operation/framer.htm";
			if (Type.GetType("Mono.Runtime") != null) Process.Start("xdg-open", "\"" + address + "\""); // Mono hands no address to the desktop's opener.
			else Process.Start(address);
		}

		/// <summary>
		/// Intentionally empty: the button's DialogResult closes the form, and skipping stuffObj
		/// leaves the edited framer without the dialog's changes.
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Every texture, relief and size handler follows this pattern: refresh the thumbnail,
		/// parse the size capped at 150 (or -1 if unparsable), then repaint the layer's swatch.
		/// </summary>
		private void matte1TextureBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
			
			int matte1Percent = -1;
			try { matte1Percent = Math.Min(Int32.Parse(matte1TextureSizeBox.Text), 150); }
			catch {}
			matte1TextureSample.Image = renderSampleTexture(matte1, matte1TextureSample.Image, matte1TextureBox.Text, matte1ColorButton.BackColor, matte1ReliefBar.Value, matte1TextureSample.Width, matte1TextureSample.Height, matte1Percent);
		}

		/// <summary>
		/// Paints a swatch: a solid fill in the layer color, then the chosen texture on top through
		/// the given Matte's DrawTexture. An existing image is painted over in place, and a new
		/// bitmap is created only when none exists yet.
		/// </summary>
		private Image renderSampleTexture(Matte matte, Image image, string textureName, Color color, int opacity, int width, int height, int textureSize)
		{
			if (image == null) image = new Bitmap(width, height);
			Graphics graphics = Graphics.FromImage(image);
			Brush b = new SolidBrush(color);
			Rectangle r = new Rectangle(0, 0, width, height);
			graphics.FillRectangle(b, r);
			int newTextureSize = -1;
			// Converts a size percent into pixels of the full picture, for example 20% of a
			// 3000x2000 picture gives 600. Without a loaded picture, or with an unparsable size,
			// -1 is passed on.
			if (renderingImage != currentImage && currentImage != null && textureSize != -1) newTextureSize = textureSize * Math.Max(currentImage.Width, currentImage.Height) / 100;
			// "None" leaves just the plain color fill.
			if (textureName != "None")
				matte.DrawTexture(graphics, textureName, opacity, newTextureSize, new Region(r), r, 0, 0, true);
			graphics.Dispose();
			b.Dispose();
			return image;
		}

		private void matte1ReliefBar_Scroll(object sender, System.EventArgs e)
		{
			renderDisplayPanel();

			int matte1Percent = -1;
			try { matte1Percent = Math.Min(Int32.Parse(matte1TextureSizeBox.Text), 150); }
			catch {}
			matte1TextureSample.Image = renderSampleTexture(matte1, matte1TextureSample.Image, matte1TextureBox.Text, matte1ColorButton.BackColor, matte1ReliefBar.Value, matte1TextureSample.Width, matte1TextureSample.Height, matte1Percent);
		}

		private void matte1TextureSizeBox_TextChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
			
			int matte1Percent = -1;
			try { matte1Percent = Math.Min(Int32.Parse(matte1TextureSizeBox.Text), 150); }
			catch {}
			matte1TextureSample.Image = renderSampleTexture(matte1, matte1TextureSample.Image, matte1TextureBox.Text, matte1ColorButton.BackColor, matte1ReliefBar.Value, matte1TextureSample.Width, matte1TextureSample.Height, matte1Percent);
		}

		private void matte2TextureBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();

			int matte2Percent = -1;
			try { matte2Percent = Math.Min(Int32.Parse(matte2TextureSizeBox.Text), 150); }
			catch {}
			matte2TextureSample.Image = renderSampleTexture(matte2, matte2TextureSample.Image, matte2TextureBox.Text, matte2ColorButton.BackColor, matte2ReliefBar.Value, matte2TextureSample.Width, matte2TextureSample.Height, matte2Percent);
		}

		private void matte2ReliefBar_Scroll(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
			
			int matte2Percent = -1;
			try { matte2Percent = Math.Min(Int32.Parse(matte2TextureSizeBox.Text), 150); }
			catch {}
			matte2TextureSample.Image = renderSampleTexture(matte2, matte2TextureSample.Image, matte2TextureBox.Text, matte2ColorButton.BackColor, matte2ReliefBar.Value, matte2TextureSample.Width, matte2TextureSample.Height, matte2Percent);
		}

		private void matte2TextureSizeBox_TextChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();

			int matte2Percent = -1;
			try { matte2Percent = Math.Min(Int32.Parse(matte2TextureSizeBox.Text), 150); }
			catch {}
			matte2TextureSample.Image = renderSampleTexture(matte2, matte2TextureSample.Image, matte2TextureBox.Text, matte2ColorButton.BackColor, matte2ReliefBar.Value, matte2TextureSample.Width, matte2TextureSample.Height, matte2Percent);
		}

		private void wallTextureBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();

			int wallPercent = -1;
			try { wallPercent = Math.Min(Int32.Parse(wallTextureSizeBox.Text), 150); }
			catch {}
			wallTextureSample.Image = renderSampleTexture(wall, wallTextureSample.Image, wallTextureBox.Text, wallColorButton.BackColor, wallReliefBar.Value, wallTextureSample.Width, wallTextureSample.Height, wallPercent);
		}

		private void wallReliefBar_Scroll(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
			
			int wallPercent = -1;
			try { wallPercent = Math.Min(Int32.Parse(wallTextureSizeBox.Text), 150); }
			catch {}
			wallTextureSample.Image = renderSampleTexture(wall, wallTextureSample.Image, wallTextureBox.Text, wallColorButton.BackColor, wallReliefBar.Value, wallTextureSample.Width, wallTextureSample.Height, wallPercent);
		}

		private void wallTextureSizeBox_TextChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();

			int wallPercent = -1;
			try { wallPercent = Math.Min(Int32.Parse(wallTextureSizeBox.Text), 150); }
			catch {}
			wallTextureSample.Image = renderSampleTexture(wall, wallTextureSample.Image, wallTextureBox.Text, wallColorButton.BackColor, wallReliefBar.Value, wallTextureSample.Width, wallTextureSample.Height, wallPercent);
		}

		private void frameTextureBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
	
			int framePercent = -1;
			try { framePercent = Math.Min(Int32.Parse(frameTextureSizeBox.Text), 150); }
			catch {}
			frameTextureSample.Image = renderSampleTexture(frame, frameTextureSample.Image, frameTextureBox.Text, frameColorButton.BackColor, frameReliefBar.Value, frameTextureSample.Width, frameTextureSample.Height, framePercent);
		}

		private void frameReliefBar_Scroll(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
	
			int framePercent = -1;
			try { framePercent = Math.Min(Int32.Parse(frameTextureSizeBox.Text), 150); }
			catch {}
			frameTextureSample.Image = renderSampleTexture(frame, frameTextureSample.Image, frameTextureBox.Text, frameColorButton.BackColor, frameReliefBar.Value, frameTextureSample.Width, frameTextureSample.Height, framePercent);
		}

		private void frameTextureSizeBox_TextChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
	
			int framePercent = -1;
			try { framePercent = Math.Min(Int32.Parse(frameTextureSizeBox.Text), 150); }
			catch {}
			frameTextureSample.Image = renderSampleTexture(frame, frameTextureSample.Image, frameTextureBox.Text, frameColorButton.BackColor, frameReliefBar.Value, frameTextureSample.Width, frameTextureSample.Height, framePercent);
		}

		private void matte1BevelBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
		}

		private void matte2BevelBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
		}

		private void reflectionReliefBar_Scroll(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
		}

		/// <summary>
		/// Lets the user choose the reflection picture. Cancelling the dialog sets reflectionFile
		/// to null, which removes the reflection, as the button's tooltip states.
		/// </summary>
		private void reflectionButton_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();

			openFileDialog1.Title = "Load Reflection Image";

			if (reflectionFile != null)
			{
				openFileDialog1.InitialDirectory = Path.GetDirectoryName(reflectionFile);
				openFileDialog1.FileName = Path.GetFileName(reflectionFile);
			}
			// This assignment runs after the branch above, so the dialog always opens in the
			// process's current directory.
			openFileDialog1.InitialDirectory = Directory.GetCurrentDirectory();
			openFileDialog1.DefaultExt = "*.jpg";
			openFileDialog1.Filter = "Image Files(*.gif, *.jpg)|*.gif;*.jpg;*.jpeg";
			// The label is not set here; the renderDisplayPanel call below reaches stuffObj, which
			// updates it.
			if (openFileDialog1.ShowDialog() != DialogResult.OK) reflectionFile = null;
			else reflectionFile = openFileDialog1.FileName;
			renderDisplayPanel();
		}

		private void frameCompositionBar_Scroll(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
		}

		/// <summary>
		/// The print-texture swatch uses a light gray base instead of a layer color and draws
		/// through the wall's Matte object.
		/// </summary>
		private void paperTextureBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
			
			int percent = -1;
			try { percent = Math.Min(Int32.Parse(paperTextureSizeBox.Text), 150); }
			catch {}
			paperTextureSample.Image = renderSampleTexture(wall, paperTextureSample.Image, paperTextureBox.Text, Color.LightGray, paperTextureReliefBar.Value, paperTextureSample.Width, paperTextureSample.Height, percent);
		}

		private void paperTextureReliefBar_Scroll(object sender, System.EventArgs e)
		{
			renderDisplayPanel();
			
			int percent = -1;
			try { percent = Math.Min(Int32.Parse(paperTextureSizeBox.Text), 150); }
			catch {}
			paperTextureSample.Image = renderSampleTexture(wall, paperTextureSample.Image, paperTextureBox.Text, Color.LightGray, paperTextureReliefBar.Value, paperTextureSample.Width, paperTextureSample.Height, percent);
		}

		private void paperTextureSizeBox_TextChanged(object sender, System.EventArgs e)
		{
			renderDisplayPanel();

			int percent = -1;
			try { percent = Math.Min(Int32.Parse(paperTextureSizeBox.Text), 150); }
			catch {}
			paperTextureSample.Image = renderSampleTexture(wall, paperTextureSample.Image, paperTextureBox.Text, Color.LightGray, paperTextureReliefBar.Value, paperTextureSample.Width, paperTextureSample.Height, percent);
		}

		/// <summary>
		/// Static and public, so it affects every editor created afterwards; customizeView reads it
		/// once per construction.
		/// </summary>
		public static bool DpuMode = true;
	}
}
