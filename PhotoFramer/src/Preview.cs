/*
 * Window that shows one image at its natural size inside an auto-scrolling panel, so scroll bars
 * appear when the image is larger than the 640 by 480 client area.
 */
namespace PhotoFramer
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Shows an image, scrolling when it is larger than the window.
	/// </summary>
	public class Preview : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.PictureBox pictureBox;

		public Preview(Image image)
		{
			InitializeComponent();
			// On Mono a copy is displayed; elsewhere the caller's own image object is displayed.
			pictureBox.Image = Type.GetType("Mono.Runtime") != null ? new Bitmap(image) : image; // Mono's PictureBox paints no 24bpp image.
		}

		private void InitializeComponent()
		{
			this.panel = new System.Windows.Forms.Panel();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.AutoScroll = true;
			this.panel.Controls.Add(this.pictureBox);
			this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel.Name = "panel";
			// 
			// pictureBox
			// 
			this.pictureBox.Location = new System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			// 
			// Preview
			// 
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.panel);
			this.Name = "Preview";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Preview";
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
