/*
 * Describes and draws one rectangular matte (mount) around an image with GDI+, and saves its
 * settings through custom .NET serialization. CalcBoundingRect and AdjustToDesiredAspect size the
 * border from the public fields, and render uses the same arithmetic to paint it. render paints in
 * a fixed order: inner shadow on the image area, matte fill and texture on the surrounding region,
 * lining, the previous layer's outer shadow, shine, then bevel. Border sizes are percentages of
 * the image's width and height, and depths are thousandths of its longer side. Every drawing step
 * is skipped while Active or op is false.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Reflection;
using System.Xml.Serialization;
using DigitalPhotoUtilities;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Settings for one matte layer; the public fields are the whole persisted state, written by
	/// GetObjectData and read back by the serialization constructor under the same key names.
	/// </summary>
	[Serializable]
	public class Matte: ISerializable
	{
		/// <summary>
		/// flat and none both skip the bevel pass in render; small, medium and large scale the
		/// bevel from the inner border depth.
		/// </summary>
		public enum BevelAmount {none,small,medium,large,flat};

		/// <summary>
		/// When false, CalcBoundingRect returns an empty size and render draws nothing.
		/// </summary>
		public bool Active = true;
		/// <summary>
		/// Border sizes are percentages of the image size. Only LeftOffset and TopOffset are read,
		/// through Width and Height, by the sizing code in this class.
		/// </summary>
		public int LeftOffset = 10;	
		public int TopOffset = 10;
		public int RightOffset = 10;
		public int BottomOffset = 10;
		/// <summary>
		/// Makes both borders equal to the larger of the two computed borders;
		/// AdjustToDesiredAspect clears it before it recomputes.
		/// </summary>
		public bool WidthEqHeight = false;
		public static int DefaultInsideDepth = 6;
		/// <summary>
		/// Thousandths of the longer image side: 6 on a 1000-pixel side gives a 6-pixel depth.
		/// </summary>
		public int InsideDepth = DefaultInsideDepth;   // relative to image size
		public int OutsideDepth = 0;  // relative to image size
		/// <summary>
		/// Used as an alpha value with Color.FromArgb, so it has to stay within 0..255 or drawing
		/// throws.
		/// </summary>
		public int ShadowDarkness = 150; // 0 - completely transparent , 255 - opaque
		/// <summary>
		/// Also used as an alpha peak by shine, so the same 0..255 range applies.
		/// </summary>
		public int Shine = 0;
		/// <summary>
		/// 0 zeroes the inner depth, 1 or less draws the texture flat, and 2 or more enables the
		/// shine pass.
		/// </summary>
		public int Roundness = 1; // 0 - square corners, 1 - smooth bend, 2 - lens effect, etc.
		public Color Color = Color.Beige;
		public string Texture = null;
		public BevelAmount Bevel = BevelAmount.medium;
		/// <summary>
		/// Passed to DrawTexture as the texture opacity in percent.
		/// </summary>
		public int TextureDepth = 30;
		/// <summary>
		/// -1 keeps the texture at its original pixel size instead of scaling it.
		/// </summary>
		public int TextureSize = 15; // percent of parent texture size
		
		/// <summary>
		/// Checked together with Active at the start of CalcBoundingRect and render.
		/// </summary>
		[NonSerialized()]
		private bool op = true; // whether to enable or disable the plugin features
		
		/// <summary>
		/// The fields already hold their declared defaults here; initializePlugin runs last.
		/// </summary>
		public Matte()
		{
			initializePlugin();
		}




		/// <summary>
		/// used by the .NET serialization mechanism
		/// to restore this object to its original form
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public Matte(SerializationInfo info, StreamingContext context) 
		{
			// set the default values for backward compatibility (in case some fields are missing in the serialization info)
			Active = true;
			LeftOffset = 10;	
			TopOffset = 10;
			RightOffset = 10;
			BottomOffset = 10;
			WidthEqHeight = false;
			InsideDepth = DefaultInsideDepth;
			OutsideDepth = 0;
			ShadowDarkness = 150;
			Shine = 0;
			Roundness = 1;
			Color = Color.Beige;
			Texture = null;
			Bevel = BevelAmount.medium;
			TextureDepth = 30;
			TextureSize = 15;
			op = true;

		
			// Runs before the stored values are read, so a missing required key still throws after
			// the defaults and plugin state are set.
			initializePlugin();

			// restore the serialized values from the serialization info object
			Active = (bool) info.GetValue("Active", typeof(bool));
			// GetValue throws a SerializationException for a missing key, so these fields must be
			// present in any stored data.
			LeftOffset = (int) info.GetValue("LeftOffset", typeof(int));
			TopOffset = (int) info.GetValue("TopOffset", typeof(int));
			RightOffset = (int) info.GetValue("RightOffset", typeof(int));
			BottomOffset = (int) info.GetValue("BottomOffset", typeof(int));
			WidthEqHeight = (bool) info.GetValue("WidthEqHeight", typeof(bool));
			InsideDepth = (int) info.GetValue("InsideDepth", typeof(int));
			OutsideDepth = (int) info.GetValue("OutsideDepth", typeof(int));
			ShadowDarkness = (int) info.GetValue("ShadowDarkness", typeof(int));
			Shine = (int) info.GetValue("Shine", typeof(int));
			Roundness = (int) info.GetValue("Roundness", typeof(int));
			Color = (Color) info.GetValue("Color", typeof(Color));
			// Data without a Texture entry falls back to no texture.
			try {
				Texture = (string) info.GetValue("Texture", typeof(string));
			} catch {
				Texture = null;
			}
			try {
				// Written as a number, since Mono's SoapFormatter reads an enum inside ISerializable
				// data back as 0; an enum written elsewhere converts to the same number.
				Bevel = (BevelAmount) (int) info.GetValue("Bevel", typeof(int));
			} catch {
				// If reading Bevel as an int throws, the value is read as a bool: true maps to
				// medium, false to none.
				bool b = (bool)info.GetValue("Bevel", typeof(bool));
				if (b) Bevel = BevelAmount.medium;
				else Bevel = BevelAmount.none;
			}
			// Both values share one try, so if either is missing both take the fallback values 30
			// and 20.
			try {
				TextureDepth = (int) info.GetValue("TextureDepth", typeof(int));
				TextureSize = (int) info.GetValue("TextureSize", typeof(int));
			} catch {
				TextureDepth = 30;
				TextureSize = 20;
			}
						
		}




		/// <summary>
		/// Called by the .NET serialization manager when serializing this object
		/// It should remember which values needs to be saved and how to save them.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// store all values into the serialization info object
			info.AddValue("Active", this.Active);
			// Key names and types must match the serialization constructor exactly, or saved data
			// will not load back.
			info.AddValue("LeftOffset", this.LeftOffset);
			info.AddValue("TopOffset", this.TopOffset);
			info.AddValue("RightOffset", this.RightOffset);
			info.AddValue("BottomOffset", this.BottomOffset);
			info.AddValue("WidthEqHeight", this.WidthEqHeight);
			info.AddValue("InsideDepth", this.InsideDepth);
			info.AddValue("OutsideDepth", this.OutsideDepth);
			info.AddValue("ShadowDarkness", this.ShadowDarkness);
			info.AddValue("Shine", this.Shine);
			info.AddValue("Roundness", this.Roundness);
			info.AddValue("Color", this.Color);
			info.AddValue("Texture", this.Texture);
			info.AddValue("Bevel", (int) this.Bevel);
			info.AddValue("TextureDepth", this.TextureDepth);
			info.AddValue("TextureSize", this.TextureSize);
		}





		/// <summary>
		/// Compares the public key bytes of the calling assembly, reached here through the
		/// constructor, with those of the process entry assembly. It returns at the first differing
		/// byte and sets op to true only when every compared byte matches.
		/// </summary>
		private void initializePlugin()
		{
            Assembly thisAssm = System.Reflection.Assembly.GetCallingAssembly();

			AssemblyName asmName = thisAssm.GetName();
			AssemblyName entryName = Assembly.GetEntryAssembly().GetName();
			byte[] b1 = asmName.GetPublicKey();
			byte[] b2 = entryName.GetPublicKey();
			for (int i=0;i<Math.Max(b1.Length,b2.Length);i++)
			{
				if (b1[i] != b2[i])
				{
					return;
				}
			}
			this.op = true;
		}




		/// <summary>
		/// Reads LeftOffset; assigning it writes both left and right so the horizontal border stays
		/// symmetric.
		/// </summary>
		public int Width 
		{
			get { return LeftOffset; }
			set 
			{
				this.LeftOffset = value;
				this.RightOffset = value;
			}
		}




		/// <summary>
		/// Reads TopOffset; assigning it writes top and bottom together.
		/// </summary>
		public int Height 
		{
			get { return TopOffset; }
			set 
			{
				this.TopOffset = value;
				this.BottomOffset = value;
			}
		}




		/// <summary>
		/// Returns the border thickness on one side, not the full outer size: callers add twice
		/// this to the image size. Example: a 1000x600 image with InsideDepth 6 gives borderDepth 6
		/// and shineOffset 1, so Width 10 and Height 10 give 101 and 61. With WidthEqHeight both
		/// become 101. render repeats this arithmetic, so changes must be made in both places.
		/// </summary>
		public Size CalcBoundingRect(Rectangle imageRect)
		{
			// Active and Op are used to turn on/off the plugin
			// If the particular plugin is off or this particular copy of the program is not the subscriptor's one
			// turn off the plugin.
			if (!Active || !op) return new Size(0,0);

			// calculate depth in pixels
			int borderDepth = Math.Max(imageRect.Width,imageRect.Height) * InsideDepth/1000;
			// As in render, square corners zero the depth before the shine offset is taken.
			if (Roundness == 0) borderDepth = 0;
			// The shine offset is a fifth of the depth and widens both borders so the shine and
			// bevel fit outside the percentage border.
			int shineOffset = borderDepth/5;
			int borderWidth = shineOffset + imageRect.Width * Width / 100;
			int borderHeight = shineOffset + imageRect.Height * Height / 100;

			if (WidthEqHeight)
			{
				// The second Max sees the updated borderWidth, so both end up equal to the
				// original maximum.
				borderWidth = Math.Max(borderWidth,borderHeight);
				borderHeight = Math.Max(borderWidth,borderHeight);
			}

			return new Size(borderWidth,borderHeight);
		}




		/// <summary>
		/// This method adjust the bounding border to fit the supplied aspect ratio
		/// </summary>
		/// <param name="imageRect"></param>
		/// <param name="desiredSize"></param>
		public void AdjustToDesiredAspect(Rectangle imageRect, SizeF desiredSize)
		{
			// Cleared first so that the size measured below reflects the independent width and
			// height percentages.
			WidthEqHeight = false;

			// Returns 0x0 when the matte is inactive, and the adjustment then works from the bare
			// image size.
			Size s = CalcBoundingRect(imageRect);
			float desiredAspect = desiredSize.Height / desiredSize.Width;
			// Both aspects are height over width of the whole matted picture, image plus two
			// borders.
			float newAspect = (float)(2 * s.Height + imageRect.Height) / (2 * s.Width + imageRect.Width);

			// calculate depth in pixels
			int borderDepth = Math.Max(imageRect.Width,imageRect.Height) * InsideDepth/1000;
			if (Roundness == 0) borderDepth = 0;

			int shineOffset = borderDepth/5;

			// Only one side is changed: the height when the result is too wide for the target,
			// otherwise the width.
			if (desiredAspect > newAspect) // too wide
			{
				// Example: a 1000x600 image with borders 101x61 and a target aspect of 0.8 gives
				// (int)(1202*0.8-600) = 361, then 361/2 = 180 by integer division. The line below
				// then turns that into Height = 100*(180-1)/600 = 29.
				int newHeight = (int) ((2 * s.Width + imageRect.Width) * desiredAspect - imageRect.Height) / 2;
				// Converts pixels back to the percentage that CalcBoundingRect uses, removing the
				// shine offset: 100*(300-0)/600 = 50, set on both top and bottom through Height.
				Height = 100*(newHeight-shineOffset)/imageRect.Height;
			}
			else  // too tall
			{
				// Mirror of the branch above: dividing the total height by the target aspect gives
				// the needed total width, and this is turned back into a percentage.
				int newWidth = (int) ((2 * s.Height + imageRect.Height)/desiredAspect - imageRect.Width) / 2;
				Width = 100*(newWidth-shineOffset)/imageRect.Width;
			}
		}




		/// <summary>
		/// Draws the matte around an image of oldWidth x oldHeight. The caller's origin is taken as
		/// the image's top-left corner, and the border is drawn at negative coordinates.
		/// previousOutsideDepth is the outside depth used for the shadow cast onto this matte by
		/// the content inside it.
		/// </summary>
		public void render(Graphics g, int previousOutsideDepth, int oldWidth, int oldHeight)
		{
			if (!Active || !op) return;

			// calculate depth in pixels
			int oldDepth = Math.Max(oldWidth,oldHeight) * previousOutsideDepth / 1000;
			// Same border arithmetic as CalcBoundingRect, applied to the passed size; the two must
			// stay in step or the drawn matte will not match the computed bounds.
			int borderDepth = Math.Max(oldWidth,oldHeight) * InsideDepth/1000;
			if (Roundness == 0) borderDepth = 0;
			int shineOffset = borderDepth/5;
			int borderWidth = shineOffset + oldWidth * Width / 100;
			int borderHeight = shineOffset + oldHeight * Height / 100;
			if (WidthEqHeight)
			{
				borderWidth = Math.Max(borderWidth,borderHeight);
				borderHeight = Math.Max(borderWidth,borderHeight);
			}

			// After this shift the image lies at (borderWidth, borderHeight) in matte coordinates.
			// The translation is not undone before returning.
			g.TranslateTransform(-borderWidth,-borderHeight);
			Size result = new Size(oldWidth + 2*borderWidth,oldHeight + 2*borderHeight); // Add borders
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.PixelOffsetMode = PixelOffsetMode.HighQuality;
			Rectangle screen = new Rectangle(new Point(borderWidth,borderHeight), new Size(oldWidth,oldHeight));
			Region screenRgn = new Region(new Rectangle(0,0,result.Width,result.Height));
			// screenRgn is the border ring only, so the matte fill below never covers the image
			// area.
			screenRgn.Exclude(screen);
			// Drawn before the fill so that its spill outside the image is painted over by the
			// matte, leaving the shadow only on the image.
			innerShadow(g,screen,borderDepth,ShadowDarkness);

			Brush matteBrush = new SolidBrush(Color);
			g.FillRegion(matteBrush,screenRgn);
			// Roundness of 0 or 1 draws the texture flat; higher values rotate the side pieces.
			if (Texture != null) DrawTexture(g,Texture,TextureDepth,TextureSize,screenRgn,new Rectangle(0,0,result.Width,result.Height),borderWidth,borderHeight,(Roundness <= 1));

			//Matte lining and nice shadow
			if (borderDepth>0) 
			{
				// The lining sits one pixel inside the image edge; the rectangle is restored
				// afterwards for the outer shadow.
				screen.Inflate(-1,-1);
				g.DrawRectangle(new Pen(Color.FromArgb(ShadowDarkness / 3,0,0,0)),screen);
				screen.Inflate(1,1);
			}
			// Drawn after the fill and texture so the previous layer's shadow lies on top of the
			// matte.
			outerShadow(g,screen,oldDepth,ShadowDarkness);
			shine(g,result,shineOffset,borderWidth,borderHeight);

			// Bevel effect
			if (Bevel!=BevelAmount.none && Bevel!=BevelAmount.flat) 
			{
				// The bevel tones derive from Beige, not from the Color field. Beige (245,245,220)
				// gives dark (122,122,110) and light (204,204,183).
				Color bevelColor = Color.Beige;
				Color darkColor = Color.FromArgb(255,bevelColor.R / 2, bevelColor.G / 2, bevelColor.B / 2);
				Color lightColor = Color.FromArgb(255,5*bevelColor.R / 6, 5*bevelColor.G / 6, 5*bevelColor.B / 6);
				int bevelDepth = borderDepth;
				// With borderDepth 6: large gives (int)6.6 = 6, medium gives (int)4.0 = 4 and
				// small gives 2.
				switch (Bevel)
				{
					case BevelAmount.large:
						bevelDepth = (int) (1.1*borderDepth);
						break;
					case BevelAmount.medium:
						bevelDepth = (int) (borderDepth/1.5);
						break;				
					case BevelAmount.small:
						bevelDepth = borderDepth/3;
						break;				
				}
				bevel(g,result,bevelDepth,borderWidth,borderHeight,lightColor,darkColor);
			}
		}



		
		

		/// <summary>
		/// Loads TextureDir + name + ".jpg" and scales it so that its longer side is textureSize
		/// percent of the longer side of bounds. Any exception, such as a missing file, is
		/// swallowed, leaving the plain fill. The loaded image is disposed in every case.
		/// </summary>
		public void DrawTexture(Graphics g, string textureName, int opacity, int textureSize, Region region, Rectangle bounds, int borderWidth, int borderHeight, bool isflat)
		{
			Image textureImage = null;
			try 
			{
				textureImage = Image.FromFile(Framer.TextureDir+textureName+".jpg");
				int length = Math.Max(bounds.Width,bounds.Height);
				int textureLength = Math.Max(textureImage.Width,textureImage.Height);
				// Example: bounds 1202x722, textureSize 15 and a 512-pixel texture give
				// 1202*15/512 = 35, so a 512x512 texture is scaled to 179x179.
				int scale = length * textureSize / textureLength; // compute the percentage
				if (textureSize == -1) scale = 100; // stretch
				Image scaledTexture = new Bitmap(textureImage,new Size(textureImage.Width*scale/100,textureImage.Height*scale/100));
				texture(g,scaledTexture,opacity,region,bounds,borderWidth,borderHeight,isflat);
				scaledTexture.Dispose();

			} catch {}
			finally
			{
				if (textureImage != null) textureImage.Dispose();
			}
						
		}
		
		
		
		
		
		/// <summary>
		/// Fills region with the image tiled at opacity percent, using a colour matrix that scales
		/// only alpha. When isflat is false, the side pieces use the pattern turned 90 degrees,
		/// like mitred frame moulding. The clip is reset at the end, which also drops any clip the
		/// caller had set.
		/// </summary>
		public void texture(Graphics g, Image texture, int opacity, Region region, Rectangle bounds, int borderWidth, int borderHeight, bool isflat)
		{
			g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
			
			// Row four scales alpha: 30 gives 0.3 times the source alpha, and the colour channels
			// pass through unchanged.
			float[][] matrixItems = { 
										new float[] {1, 0, 0, 0, 0},
										new float[] {0, 1, 0, 0, 0},
										new float[] {0, 0, 1, 0, 0},
										new float[] {0, 0, 0, (float) opacity/100, 0}, //opacity
										new float[] {0, 0, 0, 0, 1}};
			
			ColorMatrix colorMatrix = new ColorMatrix(matrixItems);
			ImageAttributes imageAtt = new ImageAttributes();
			imageAtt.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

			TextureBrush textureBrush = fadedBrush(texture,new Rectangle(0,0,texture.Width,texture.Height),imageAtt );
			textureBrush.WrapMode = WrapMode.Tile;

			if (isflat)
			{
				g.FillRegion(textureBrush, region);
			}
			else
			{
				// Traces the outline that runs between the top and bottom mitre lines across the
				// full width. This covers the left and right pieces and the image area, while the
				// top and bottom trapezoids stay outside.
				Point[] borderOutline = {new Point(bounds.Left,bounds.Top),
											new Point(bounds.Left+borderWidth,bounds.Top+borderHeight),
											new Point(bounds.Right-borderWidth,bounds.Top+borderHeight),
											new Point(bounds.Right,bounds.Top),
											new Point(bounds.Right,bounds.Bottom),
											new Point(bounds.Right-borderWidth,bounds.Bottom-borderHeight),
											new Point(bounds.Left+borderWidth,bounds.Bottom-borderHeight),
											new Point(bounds.Left,bounds.Bottom)};
				GraphicsPath borderArea = new GraphicsPath();
				borderArea.AddLines(borderOutline);
				// Excluding that outline leaves only the top and bottom trapezoids, which get the
				// unrotated pattern.
				g.ExcludeClip(new Region(borderArea));
				g.FillRegion(textureBrush, region);
				textureBrush.RotateTransform(90);
				// Assigning Clip replaces the exclusion above, so this fill reaches only the left
				// and right pieces, since region already leaves out the image.
				g.Clip = new Region(borderArea);
				g.FillRegion(textureBrush, region);
				g.ResetClip();
			}
			textureBrush.Dispose();
			imageAtt.Dispose();

			
		}




		/// <summary>
		/// Reflection effect - not supported anymore
		/// </summary>
		/// <param name="g"></param>
		/// <param name="image"></param>
		/// <param name="opacity"></param>
		/// <param name="bounds"></param>
		public void Reflection(Graphics g, Image image, int opacity, Rectangle bounds)
		{
			// Scales the image to cover bounds while keeping its aspect ratio, then tiles it
			// mirrored left to right at opacity percent.
			g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;

			Size sz;
			// When bounds is relatively taller than the image, the height is matched and the width
			// overflows; otherwise the width is matched.
			if ((float) bounds.Height/bounds.Width > (float) image.Height / image.Width) // fit to the width only when the boundary is too tall
			{
				sz = new Size(image.Width * bounds.Height/image.Height,bounds.Height);
			}
			else
			{
				sz = new Size(bounds.Width,image.Height * bounds.Width/image.Width);
			}
			Image resized = new Bitmap(image,sz);

			float[][] matrixItems = { 
										new float[] {1, 0, 0, 0, 0},
										new float[] {0, 1, 0, 0, 0},
										new float[] {0, 0, 1, 0, 0},
										new float[] {0, 0, 0, (float) opacity/100, 0}, //opacity
										new float[] {0, 0, 0, 0, 1}};
			
			ColorMatrix colorMatrix = new ColorMatrix(matrixItems);
			ImageAttributes imageAtt = new ImageAttributes();
			imageAtt.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			GraphicsUnit gu = GraphicsUnit.Pixel;
			TextureBrush reflectionBrush = fadedBrush(resized, resized.GetBounds(ref gu),imageAtt );
			// The matrix (-1,0,0,1,0,0) flips the brush horizontally around x = 0.
			reflectionBrush.MultiplyTransform(new System.Drawing.Drawing2D.Matrix(-1,0,0,1,0,0));
			reflectionBrush.WrapMode = WrapMode.Tile;

			g.FillRectangle(reflectionBrush,bounds);
		}




		// libgdiplus ignores a TextureBrush's ImageAttributes: on Mono the image is drawn through them first.
		private static TextureBrush fadedBrush(Image image, RectangleF rect, ImageAttributes imageAtt)
		{
			// Detects Mono through the presence of the Mono.Runtime type. Otherwise the attributes
			// go straight to the brush, and on Mono they are baked into a 32-bit ARGB copy that
			// keeps the faded alpha.
			if (Type.GetType("Mono.Runtime") == null) return new TextureBrush(image, rect, imageAtt);
			Bitmap faded = new Bitmap((int) rect.Width, (int) rect.Height, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(faded))
				g.DrawImage(image, new Rectangle(0, 0, faded.Width, faded.Height), rect.X, rect.Y, rect.Width, rect.Height, GraphicsUnit.Pixel, imageAtt);
			return new TextureBrush(faded);
		}

		/// <summary>
		/// Draws a bright rim along the outer edge and a darkening band along the inner edge, plus
		/// a thin translucent bevel and diagonal corner lines. It draws only for Shine &gt; 0 and
		/// Roundness &gt;= 2.
		/// </summary>
		private void shine(Graphics g, Size result, int shineOffset, int borderWidth, int borderHeight)
		{
			if (Shine <= 0) return; // no effect
			if (Roundness == 0) return; // no shine with square corners. use bevel instead

			// Example: borders 101x61, shineOffset 1 and Roundness 2 give min(100,60) / 50 = 1,
			// which is raised to the minimum of 2 below.
			int shineDepth = Math.Min(borderWidth-shineOffset,borderHeight-shineOffset) / (100 / Roundness);
			if (Roundness <= 1) return; // no shine if not round


			shineDepth = Math.Max(shineDepth,2);
			if (shineDepth > 0)
			{
				//bright shine
				for (int i=0;i<shineDepth;i++)
				{
					int segment = shineDepth;
					// A triangle ramp: opacity is 0 at i = 0 and peaks at Shine when i is half of
					// shineDepth. For shineDepth 2, i = 1 gives Shine.
					int opacity = Shine * (segment - Math.Abs(segment-2*i))/segment;
					Pen shinePen = new Pen(Color.FromArgb(opacity,255,255,220)); // yellow
					g.DrawLine(shinePen,i,i,i,result.Height-i);
					g.DrawLine(shinePen,i,i,result.Width-i,i);
					g.DrawLine(shinePen,result.Width-borderWidth+i+shineOffset,borderHeight-(i+shineOffset),result.Width-borderWidth+i+shineOffset,result.Height-borderHeight+i+shineOffset);
					g.DrawLine(shinePen,borderWidth-(i+shineOffset),result.Height-borderHeight+i+shineOffset,result.Width-borderWidth+i+shineOffset,result.Height-borderHeight+i+shineOffset);
					shinePen.Dispose();
				}

				// dark shadow
				for (int i=0;i<=shineDepth;i++)
				{
					int segment = shineDepth + shineOffset;
					// Rises linearly with i. Because segment includes shineOffset, it stays below
					// Shine whenever shineOffset is above 0.
					int opacity = i * Shine / segment;
					Pen shadowPen = new Pen(Color.FromArgb(opacity,0,0,0));
					g.DrawLine(shadowPen,borderWidth-segment+i,borderHeight-segment+i,borderWidth-segment+i,result.Height-borderHeight+(segment-i));
					g.DrawLine(shadowPen,borderWidth-segment+i,borderHeight-segment+i,result.Width-borderWidth+(segment-i),borderHeight-segment+i);
					g.DrawLine(shadowPen,result.Width-segment+i+shineOffset,segment-(i+shineOffset),result.Width-segment+i+shineOffset,result.Height-segment+i+shineOffset);
					g.DrawLine(shadowPen,segment-(i+shineOffset),result.Height-segment+i+shineOffset,result.Width-segment+i+shineOffset,result.Height-segment+i+shineOffset);
					shadowPen.Dispose();
				}

				// Reuses bevel with translucent black, the lighter tone on top and left and the
				// darker on right and bottom, to set the inner edge off from the shine.
				bevel(g,result,shineOffset,borderWidth,borderHeight,Color.FromArgb(ShadowDarkness/3,0,0,0),Color.FromArgb(ShadowDarkness,0,0,0));
				Pen outShadow = new Pen(Color.FromArgb(ShadowDarkness/3,0,0,0));
				// Diagonals from each outer corner to the matching inner corner mark the mitre
				// joints.
				g.DrawLine(outShadow,0,0,borderWidth,borderHeight);
				g.DrawLine(outShadow,result.Width,0,result.Width-borderWidth,borderHeight);
				g.DrawLine(outShadow,result.Width,result.Height,result.Width-borderWidth,result.Height-borderHeight);
				g.DrawLine(outShadow,0,result.Height,borderWidth,result.Height-borderHeight);
			}
			return;

		}




		/// <summary>
		/// Draws bevelDepth parallel lines outward from the inner border edge, darkColor on top and
		/// left and lightColor on right and bottom. It then draws one extra light line on the right
		/// and bottom inner edges and short diagonal mitre lines at the four inner corners. A
		/// bevelDepth of 0 leaves only those extra and mitre lines.
		/// </summary>
		private void bevel(Graphics g, Size result, int bevelDepth, int borderWidth, int borderHeight, Color lightColor, Color darkColor)
		{
			int i; // iterator
			Pen darkShadow = new Pen(darkColor);
			Pen lightShadow = new Pen(lightColor);

			// bright shadow
			for (i=0;i<bevelDepth;i++) 
			{
				// At i = 0 the dark lines lie on the inner edge and step one pixel outward per
				// pass.
				g.DrawLine(darkShadow,borderWidth-i,borderHeight-i,borderWidth-i,result.Height-borderHeight+i);
				g.DrawLine(darkShadow,borderWidth-i,borderHeight-i,result.Width-borderWidth+i,borderHeight-i);
				// The light lines start bevelDepth pixels outside the inner right and bottom edges
				// and step inward; the lines after the loop close the gap at the edge itself.
				g.DrawLine(lightShadow,result.Width+bevelDepth-(i+borderWidth),i+borderHeight-bevelDepth,result.Width+bevelDepth-(i+borderWidth),result.Height+bevelDepth-(borderHeight+i));
				g.DrawLine(lightShadow,i+borderWidth-bevelDepth,result.Height+bevelDepth-(i+borderHeight),result.Width+bevelDepth-(borderWidth+i),result.Height+bevelDepth-(i+borderHeight));
			}
			g.DrawLine(lightShadow,result.Width-borderWidth,borderHeight,result.Width-borderWidth,result.Height-borderHeight);
			g.DrawLine(lightShadow,borderWidth,result.Height-borderHeight,result.Width-borderWidth,result.Height-borderHeight);
	
			// dark shadow
			Pen outShadow = new Pen(Color.FromArgb(ShadowDarkness/2,0,0,0));
			// The half-strength shadow diagonals join the outer and inner corners of the bevel
			// band.
			g.DrawLine(outShadow,borderWidth-bevelDepth,borderHeight-bevelDepth,borderWidth,borderHeight);
			g.DrawLine(outShadow,result.Width-borderWidth+bevelDepth,borderHeight-bevelDepth,result.Width-borderWidth,borderHeight);
			g.DrawLine(outShadow,result.Width-borderWidth+bevelDepth,result.Height-borderHeight+bevelDepth,result.Width-borderWidth,result.Height-borderHeight);
			g.DrawLine(outShadow,borderWidth-bevelDepth,result.Height-borderHeight+bevelDepth,borderWidth,result.Height-borderHeight);
		}




		/// <summary>
		/// Darkens the top and left inside edges of rect, fading toward its centre; depth 0 draws
		/// nothing. Depths above 3 use a solid band plus gradients and a clipped corner; smaller
		/// depths use two gradients and a radial corner.
		/// </summary>
		private void innerShadow(Graphics g, Rectangle rect, int depth, int darkness)
		{
			// Saved so that the corner clipping in the complex branch can be undone.
			Region originalClip = g.Clip;
			int rightMargin = depth;
			int bottomMargin = depth;
			if (depth==0) return; // no shadow
			
			
			if (depth>3) // complex shadow, only for cases when the shadow is significant
			{
				Color darkShadow = Color.FromArgb(darkness,0,0,0);
				Color lightShadow = Color.FromArgb(0,0,0,0); 

				// A quarter of the margin is solid shadow and the rest is a gradient. Depth 6
				// gives a 1-pixel solid band and a 5-pixel fade.
				int rightShadow = rightMargin/4;
				int innerRightMargin = rightMargin-rightShadow;
		
				int bottomShadow = bottomMargin/4;
				int innerBottomMargin = bottomMargin-bottomShadow;

				//top shadow
				Point[] ta = {new Point(rect.Left,rect.Top),
								new Point(rect.Right,rect.Top),
								new Point(rect.Right,rect.Top+bottomShadow),
								new Point(rect.Left+rightShadow,rect.Top+bottomShadow),
								new Point(rect.Left+rightShadow,rect.Bottom),
								new Point(rect.Left,rect.Bottom)};
				GraphicsPath ga = new GraphicsPath();
				ga.AddLines(ta);
				g.FillPath(new SolidBrush(darkShadow),ga);

				// right upper shadow
				Rectangle upperRight = new Rectangle(rect.Left+rightShadow,rect.Top+bottomShadow,rect.Width-rightShadow,rect.Height-bottomShadow);
				Rectangle prightShadow = new Rectangle(upperRight.Left, upperRight.Top, upperRight.Width, innerBottomMargin);
				// Widened by one pixel so the edge pixels of the filled path stay inside the
				// gradient span.
				prightShadow.Inflate(0,1);
				LinearGradientBrush lgb = new LinearGradientBrush(prightShadow,  darkShadow, lightShadow, LinearGradientMode.Vertical); 
				lgb.SetSigmaBellShape(1.0F);
				GraphicsPath gp = new GraphicsPath();
				Point[] ra = {new Point(upperRight.Right,upperRight.Top),
								new Point(upperRight.Right,upperRight.Top+innerBottomMargin),
								new Point(upperRight.Left+innerRightMargin,upperRight.Top+innerBottomMargin),
								new Point(upperRight.Left+innerRightMargin,upperRight.Top)};
				gp.AddLines(ra);
				g.FillPath(lgb, gp);
		
				// bottom left shadow
				Rectangle pbottomShadow = new Rectangle(upperRight.Left,upperRight.Top,innerRightMargin,upperRight.Height); 
				pbottomShadow.Inflate(1,0);
				LinearGradientBrush lgbleft = new LinearGradientBrush(pbottomShadow,  darkShadow, lightShadow, LinearGradientMode.Horizontal); 
				lgbleft.SetSigmaBellShape(1.0F);
				gp = new GraphicsPath();
				Point[] la = {new Point(upperRight.Left,upperRight.Top+innerBottomMargin),
								new Point(upperRight.Left+innerRightMargin,upperRight.Top+innerBottomMargin),
								new Point(upperRight.Left+innerRightMargin,upperRight.Bottom),
								new Point(upperRight.Left,upperRight.Bottom)};
				gp.AddLines(la);
				g.FillPath(lgbleft,gp);

				// upper left shadow
				PathGradientBrush pgb;
				GraphicsPath path = new GraphicsPath();
				// The ellipse is twice the fade size, so its top-left quarter fills the corner
				// square where the two gradients meet.
				Rectangle rC = new Rectangle(upperRight.Left,upperRight.Top,innerRightMargin*2,innerBottomMargin*2);
				path.AddEllipse(rC);
				pgb = new PathGradientBrush(path);
				pgb.CenterPoint = new Point(upperRight.Left+innerRightMargin,upperRight.Top+innerRightMargin);
				pgb.CenterColor = lightShadow;
				pgb.SurroundColors = new Color[] {darkShadow};
				pgb.SetSigmaBellShape(1F);

				// fill region only over the area that needs to be shadowed, otherwise the gradient goes out of bound
				Rectangle rectC = new Rectangle(upperRight.Left,upperRight.Top,innerRightMargin,innerBottomMargin);
				// First pass: the path gradient draws only where the corner square and the ellipse
				// overlap, fading from transparent at the centre to dark at the rim.
				g.Clip = new Region(rectC);
				g.IntersectClip(new Region(path));

				g.FillRectangle(pgb, rC);
				// Second pass: the part of the corner square outside the ellipse is filled solid
				// dark, which joins the solid bands.
				g.Clip = new Region(rectC);
				g.ExcludeClip(new Region(path));
				g.FillRectangle(new SolidBrush(darkShadow), rectC);


				// Restores the caller's clip, replaced by the two assignments above.
				g.Clip = originalClip;
			}
			else // simple shadow
			{
				Color darkShadow = Color.FromArgb(darkness,0,0,0);
				Color lightShadow = Color.FromArgb(0,0,0,0); 


				// top shadow
				Rectangle upperRect = new Rectangle(rect.Left,rect.Top,rect.Width,bottomMargin);
				upperRect.Inflate(0,1);
				LinearGradientBrush lgb = new LinearGradientBrush(upperRect,  darkShadow, lightShadow, LinearGradientMode.Vertical); 
				lgb.SetSigmaBellShape(1.0F);
				GraphicsPath gp = new GraphicsPath();
				Point[] ra = {new Point(rect.Left,rect.Top),
								new Point(rect.Left+rightMargin+1,rect.Top+bottomMargin+1),
								new Point(rect.Right,rect.Top+bottomMargin+1),
								new Point(rect.Right,rect.Top)};
				gp.AddLines(ra);
				g.FillPath(lgb, gp);
		
				// left shadow
				Rectangle leftRect = new Rectangle(rect.Left,rect.Top,rightMargin,rect.Height);
				leftRect.Inflate(1,0);
				LinearGradientBrush lgbleft = new LinearGradientBrush(leftRect,  darkShadow, lightShadow, LinearGradientMode.Horizontal); 
				lgbleft.SetSigmaBellShape(1.0F);
				gp = new GraphicsPath();
				Point[] la = {new Point(rect.Left,rect.Top),
								new Point(rect.Left+rightMargin+1,rect.Top+bottomMargin+1),
								new Point(rect.Left+rightMargin+1,rect.Bottom),
								new Point(rect.Left,rect.Bottom)};

				gp.AddLines(la);
				g.FillPath(lgbleft,gp);

				// top left shadow
				PathGradientBrush pgb;
				GraphicsPath path = new GraphicsPath();
				// Depth 3 gives (int)Math.Sqrt(18) = 4, so the radial corner reaches 4 pixels from
				// the corner.
				int diagonalWidth = (int) Math.Sqrt(rightMargin*rightMargin + bottomMargin*bottomMargin);  // just an approximation
				Rectangle rC = new Rectangle(rect.Left-diagonalWidth,rect.Top-diagonalWidth,2*diagonalWidth,2*diagonalWidth);
				path.AddEllipse(rC);
				pgb = new PathGradientBrush(path);
				pgb.SetSigmaBellShape(1F); // symmetrical in opposite directions
				pgb.CenterPoint = new Point(rect.Left,rect.Top);
				pgb.CenterColor = darkShadow;
				pgb.SurroundColors = new Color[] {lightShadow};
				g.FillEllipse(pgb, rC);
			}
			
			
		}




		/// <summary>
		/// Casts a shadow to the right of rect and below it, offset by depth from its top and left
		/// ends and fading outward, with rounded ends drawn by a radial gradient. It ends by
		/// drawing a faint 1-pixel inner shadow on rect itself.
		/// </summary>
		private void outerShadow(Graphics g, Rectangle rect, int depth, int darkness)
		{
			Region originalClip = g.Clip;
			int rightMargin = depth;
			int bottomMargin = depth;
			if (depth==0) return; // no shadow
			// Keeps the shadow off the image area itself.
			g.ExcludeClip(rect);

			Color darkShadow = Color.FromArgb(darkness,0,0,0);
			Color lightShadow = Color.FromArgb(0,0,0,0); 

			// The strip starts one pixel inside the right edge so no gap shows between image and
			// shadow.
			Rectangle rightRect = new Rectangle(rect.Right-1,rect.Top+bottomMargin,rightMargin,rect.Height-bottomMargin);
			LinearGradientBrush lgb = new LinearGradientBrush(rightRect, darkShadow, lightShadow, LinearGradientMode.Horizontal); 
			lgb.SetSigmaBellShape(1.0F);
			g.FillRectangle(lgb, rightRect);

			Rectangle bottomRect = new Rectangle(rect.Left+rightMargin,rect.Bottom-1,rect.Width-rightMargin,bottomMargin);
			LinearGradientBrush lgbBottom = new LinearGradientBrush(bottomRect, darkShadow, lightShadow, LinearGradientMode.Vertical); 
			lgbBottom.SetSigmaBellShape(1.0F);
			g.FillRectangle(lgbBottom, bottomRect);


			// Excluding the straight strips lets the rounded corner fills below add only the ends.
			g.ExcludeClip(rightRect);
			g.ExcludeClip(bottomRect);

			PathGradientBrush pgb;
			GraphicsPath path = new GraphicsPath();
			// One ellipse with its brush is drawn at the top-right end, then moved to the
			// bottom-right and bottom-left ends. Each time the brush is translated by the same
			// amount so its centre follows the ellipse.
			Rectangle rC = new Rectangle(rect.Right-rightMargin-2,rect.Top,2*rightMargin,2*bottomMargin); 
			path.AddEllipse(rC);
			pgb = new PathGradientBrush(path);
			pgb.CenterPoint = new Point(rect.Right,rect.Top+bottomMargin);
			pgb.CenterColor = Color.FromArgb(darkness,0,0,0);
			pgb.SurroundColors = new Color[] { Color.FromArgb(0,0,0,0) };
			pgb.SetSigmaBellShape(1F); // symmetrical in opposite directions
				g.FillEllipse(pgb, rC);

			rC.Offset(0,rect.Height-bottomMargin);
			pgb.TranslateTransform(0,rect.Height-bottomMargin-2);
			g.FillEllipse(pgb, rC);

			rC.Offset(-(rect.Width-rightMargin),0);
			pgb.TranslateTransform(-(rect.Width-rightMargin),0);
			g.FillEllipse(pgb, rC);
			// Restores the clip before the final inner shadow, which has to draw inside rect.
			g.Clip = originalClip;



			// A depth of 1 takes innerShadow's simple branch, giving a thin edge at a third of the
			// darkness.
			innerShadow(g,rect,1,darkness/3);
		}
		
	}
}
