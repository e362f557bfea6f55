/*
 * Adds a matted, framed border around a photo as a utility in a photo-processing pipeline. Framer
 * keeps an ordered list of four Matte layers (top matte, middle matte, frame and wall) and
 * measures, draws and hit-tests them from the picture outward. Each layer's border size is
 * measured against everything inside it. Doit builds the larger bitmap and renders each layer,
 * with optional paper texture and glass reflection. The batch setting decides whether FrameEditor
 * is shown once per batch, once per image, or never. Settings persist through custom
 * serialization, and edits run on a copy made by the copy constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.Serialization;
using System.IO;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Serialization goes through GetObjectData and the (SerializationInfo, StreamingContext)
	/// constructor, so the keys written there and read there must stay identical.
	/// </summary>
	[ Serializable ]
	public class Framer : IDigitalPhotoUtility, ISerializable
	{
		/// <summary>
		/// QueryOnce opens the editor in Start_Doit and QueryPerImage opens it in Doit. DontQuery
		/// never opens it from either path. Both paths need a non-null parent form.
		/// </summary>
		public BatchSetting Query = BatchSetting.QueryPerImage;
		public enum BatchSetting { DontQuery, QueryOnce, QueryPerImage };

		/// <summary>
		/// When PaperTexture is not null, Doit draws it over the picture area before the first
		/// matte renders. The relief and size values go straight to Matte.DrawTexture.
		/// </summary>
		public string PaperTexture = null;
		public int PaperTextureRelief = 30;
		public int PaperTextureSize = 15;

		/// <summary>
		/// This is shared by every Framer and set by InitializeContext. Edit reads MainWindow from
		/// it, so InitializeContext must have run first.
		/// </summary>
		[ NonSerialized ]
		public static IDPUContext DPUContext = null;

		[ NonSerialized ]
		private bool active = true;

		// Added to default value to aid in backward serialisation. v1.2
		public ArrayList FrameList;

		// BE CAREFUL: Not being serialised - don't change the serialisation of FrameList. v1.2
		[ NonSerialized ]
		public string reflection = null;
		/// <summary>
		/// The reflection fields are not written by GetObjectData, so they return to null and 30
		/// after deserialization. The copy constructor does carry them.
		/// </summary>
		[ NonSerialized ]
		public int reflectionRelief = 30;

		// new from version 1.3 ...
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Query is stored as an int and cast back on load. The paper-texture keys are read
			// inside a try, so data without them still loads.
			info.AddValue( "FrameList", FrameList );
			// Written as a number: Mono's SoapFormatter reads an enum in ISerializable data back as 0.
			info.AddValue( "Query", (int) Query );

			info.AddValue( "PaperTexture", PaperTexture );
			info.AddValue( "PaperTextureRelief", PaperTextureRelief );
			info.AddValue( "PaperTextureSize", PaperTextureSize );
		}

		/// <summary>
		/// FrameList and Query must be present, or GetValue throws. Field initializers still run
		/// before this body, so reflection starts as null and reflectionRelief as 30.
		/// </summary>
		public Framer( SerializationInfo info, StreamingContext context )
		{
			initializePlugin();
			FrameList = (ArrayList) info.GetValue( "FrameList" , typeof(ArrayList) );
			Query = (BatchSetting) (int) info.GetValue( "Query" , typeof(int) );
			// If any one paper-texture key is missing, all three are reset together to the same
			// defaults as the field initializers.
			try 
			{
				PaperTexture = (string) info.GetValue( "PaperTexture" , typeof(string) );
				PaperTextureRelief = (int) info.GetValue( "PaperTextureRelief" , typeof(int) );
				PaperTextureSize = (int) info.GetValue( "PaperTextureSize" , typeof(int) );
			} 
			catch 
			{
				PaperTexture = null;
				PaperTextureRelief = 30;
				PaperTextureSize = 15;
			}
		}
		// ... new from version 1.3


		public Framer () 
			: base ()
		{
			// Fill in various things that we need here. v1.2

			FrameList = new ArrayList();

			// The list order is fixed: index 0 is the top matte, 1 the middle matte, 2 the frame
			// and 3 the wall. Matte1, Matte2, Frame and Wall depend on those positions.
			Matte topMatte = new Matte();
			topMatte.Width = 5;
			topMatte.Height = 5;
			topMatte.Color = Color.Wheat;
			topMatte.WidthEqHeight = true;

			Matte middleMatte = new Matte();
			middleMatte.Color = Color.DarkKhaki;
			middleMatte.Width = 10;
			middleMatte.Height = 10;
			middleMatte.WidthEqHeight = true;

			Matte frame = new Matte();
			frame.Color = Color.DarkSlateGray;
			frame.InsideDepth = 20;
			frame.OutsideDepth = 30;
			frame.ShadowDarkness = 140;
			frame.Shine = 100;
			frame.Roundness = 30;
			frame.Width = 3;
			frame.Height = 3;
			frame.Bevel = Matte.BevelAmount.none;
			frame.WidthEqHeight = true;

			Matte wall = new Matte();
			wall.InsideDepth = 0;
			wall.OutsideDepth = 0;
			wall.Width = 3;
			wall.Height = 3;
			wall.Bevel = Matte.BevelAmount.none;
			wall.Color = Color.Beige;

			FrameList.Add(topMatte);
			FrameList.Add(middleMatte);
			FrameList.Add(frame);
			FrameList.Add(wall);

			initializePlugin ( );
		}

		/// <summary>
		/// Builds new Matte objects so that edits to the copy leave the source untouched. The
		/// source must hold at least four mattes. Shine and Roundness are copied only for the frame
		/// layer.
		/// </summary>
		public Framer( Framer sourceFramer ) 
			: base ()
		{
			// Filling in various things that we need here, based on what's on the 
			//  current Framer. Full copy constructor - please include everything.

			FrameList = new ArrayList();

			Matte topMatte = new Matte();
			topMatte.Width = sourceFramer.Matte1.Width;
			topMatte.Height = sourceFramer.Matte1.Height;
			topMatte.Color = sourceFramer.Matte1.Color;
			topMatte.InsideDepth = sourceFramer.Matte1.InsideDepth;
			topMatte.OutsideDepth = sourceFramer.Matte1.OutsideDepth;
			topMatte.WidthEqHeight = sourceFramer.Matte1.WidthEqHeight;
			topMatte.ShadowDarkness = sourceFramer.Matte1.ShadowDarkness;

			topMatte.Texture = sourceFramer.Matte1.Texture;
			topMatte.TextureDepth = sourceFramer.Matte1.TextureDepth;
			topMatte.TextureSize = sourceFramer.Matte1.TextureSize;

			// new from 1.3
			topMatte.Active = sourceFramer.Matte1.Active;
			topMatte.Bevel = sourceFramer.Matte1.Bevel;

			Matte middleMatte = new Matte();
			middleMatte.Color = sourceFramer.Matte2.Color;
			middleMatte.InsideDepth = sourceFramer.Matte2.InsideDepth;
			middleMatte.OutsideDepth = sourceFramer.Matte2.OutsideDepth;
			middleMatte.Width = sourceFramer.Matte2.Width;
			middleMatte.Height = sourceFramer.Matte2.Height;
			middleMatte.WidthEqHeight = sourceFramer.Matte2.WidthEqHeight;
			middleMatte.ShadowDarkness = sourceFramer.Matte2.ShadowDarkness;

			middleMatte.Texture = sourceFramer.Matte2.Texture;
			middleMatte.TextureDepth = sourceFramer.Matte2.TextureDepth;
			middleMatte.TextureSize = sourceFramer.Matte2.TextureSize;

			// new from 1.3
			middleMatte.Active = sourceFramer.Matte2.Active;
			middleMatte.Bevel = sourceFramer.Matte2.Bevel;

			Matte frame = new Matte();
			frame.Color = sourceFramer.Frame.Color;
			frame.InsideDepth = sourceFramer.Frame.InsideDepth;
			frame.OutsideDepth = sourceFramer.Frame.OutsideDepth;
			frame.ShadowDarkness = sourceFramer.Frame.ShadowDarkness;
			frame.Shine = sourceFramer.Frame.Shine;
			frame.Roundness = sourceFramer.Frame.Roundness;
			frame.Width = sourceFramer.Frame.Width;
			frame.Height = sourceFramer.Frame.Height;

			// new from 1.3
			frame.Bevel = sourceFramer.Frame.Bevel;
			frame.WidthEqHeight = sourceFramer.Frame.WidthEqHeight;

			frame.Texture = sourceFramer.Frame.Texture;
			frame.TextureDepth = sourceFramer.Frame.TextureDepth;
			frame.TextureSize = sourceFramer.Frame.TextureSize;

			// new from 1.3
			frame.Active = sourceFramer.Frame.Active;

			Matte wall = new Matte();
			wall.InsideDepth = sourceFramer.Wall.InsideDepth;
			wall.OutsideDepth = sourceFramer.Wall.OutsideDepth;
			wall.Width = sourceFramer.Wall.Width;
			wall.Height = sourceFramer.Wall.Height;
			wall.WidthEqHeight = sourceFramer.Wall.WidthEqHeight;
			wall.ShadowDarkness = sourceFramer.Wall.ShadowDarkness;

			// new from 1.3
			wall.Bevel = sourceFramer.Wall.Bevel;

			wall.Color = sourceFramer.Wall.Color;

			wall.Texture = sourceFramer.Wall.Texture;
			wall.TextureDepth = sourceFramer.Wall.TextureDepth;
			wall.TextureSize = sourceFramer.Wall.TextureSize;

			// new from 1.3
			wall.Active = sourceFramer.Wall.Active;

			Query = sourceFramer.Query;

			// new from 1.3
			PaperTexture = sourceFramer.PaperTexture;
			PaperTextureRelief = sourceFramer.PaperTextureRelief;
			PaperTextureSize = sourceFramer.PaperTextureSize;

			// new from 1.2
			reflection = sourceFramer.reflection;
			reflectionRelief = sourceFramer.reflectionRelief;

			FrameList.Add(topMatte);
			FrameList.Add(middleMatte);
			FrameList.Add(frame);
			FrameList.Add(wall);

			initializePlugin ( );
		}


		/// <summary>
		/// These accessors index FrameList directly. A list shorter than four throws
		/// ArgumentOutOfRangeException, and an entry that is not a Matte fails the cast.
		/// </summary>
		public Matte Matte1 // Added to make things more readable. v1.2
		{
			get { return (Matte) FrameList[0]; }
			set { FrameList[0] = value; }
		}
		public Matte Matte2
		{
			get { return (Matte) FrameList[1]; }
			set { FrameList[1] = value; }
		}
		public Matte Frame
		{
			get { return (Matte) FrameList[2]; }
			set { FrameList[2] = value; }
		}
		public Matte Wall
		{
			get { return (Matte) FrameList[3]; }
			set { FrameList[3] = value; }
		}

		/// <summary>
		/// Compares the public key of the calling assembly with the entry assembly's key byte by
		/// byte. It sets active only when both keys exist, have equal length and match. Any
		/// mismatch returns early and leaves active unchanged.
		/// </summary>
		private void initializePlugin ( )
		{
			AssemblyName anInvoker = Assembly.GetCallingAssembly().GetName();
			AssemblyName anEntry = Assembly.GetEntryAssembly().GetName();
			byte[] anInvokerPK = anInvoker.GetPublicKey ();
			byte[] anEntryPK = anEntry.GetPublicKey ();
			if ( anInvokerPK == null || anEntryPK == null || anInvokerPK.Length != anEntryPK.Length ) return;
			for ( int i = 0 ; i < Math.Max ( anInvokerPK.Length , anEntryPK.Length ) ; i++ ) 
			{
				if ( anInvokerPK[i] != anEntryPK[i] ) return;
			}
			active = true;
		}

		public static string TextureDir
		{
			get 
			{
				// The trailing separator lets a texture file name be appended directly.
				return Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Textures") + Path.DirectorySeparatorChar;
			}
		}

		/// <summary>
		/// Each matte's border is measured against the size reached so far and added on both sides.
		/// For example, a 100x80 image with a 5x5 border becomes 110x90, and the next matte is
		/// measured against 110x90.
		/// </summary>
		private Size calcNewSize(System.Drawing.Image image)
		{
			int newWidth  = image.Width;
			int newHeight = image.Height;

			foreach (Matte matte in FrameList)
			{
				Size s = matte.CalcBoundingRect(new Rectangle(0, 0, newWidth, newHeight));

				newWidth  += 2 * s.Width;
				newHeight += 2 * s.Height;
			}

			return new Size(newWidth, newHeight);
		}

		public void PhotoFramerMode() // Added - v1.3
		{
			// Switches FrameEditor's static mode flag off for every editor opened afterwards.
			FrameEditor.DpuMode = false;
		}

		/// <summary>
		/// Resizes only the outermost usable matte so the whole framed result approaches
		/// aspectRatio. The work is done on a copy, so the caller can discard it.
		/// </summary>
		public Framer AdjustAspectRatio(Image sourceImage, Size aspectRatio)
		{
			Framer newFramer = new Framer(this); // Copy to avoid changing original.

			int matteNum = 1;

			ArrayList sizes = new ArrayList();
			Rectangle newImageRect =  new Rectangle(0, 0, sourceImage.Width, sourceImage.Height);
			sizes.Add(newImageRect);

			// Added active test for version 1.3
			int lastActiveMatte = 0;
			// Scans from the end for the last matte that is active with non-zero width and height,
			// storing its 1-based position. If none qualifies, the result is this instance rather
			// than a copy.
			for (int i = FrameList.Count; i > 0; i--)
			{
				Matte matte = (Matte) FrameList[i-1];
				if (matte.Active && matte.Width != 0 && matte.Height != 0)
				{
					lastActiveMatte = i;
					break;
				}
			}
			if (lastActiveMatte == 0) { return this; }

			foreach (Matte matte in newFramer.FrameList)
			{
				Size s = matte.CalcBoundingRect(new Rectangle(0, 0, newImageRect.Width, newImageRect.Height));

				// Shifts every rectangle collected so far by the new border, which keeps all of
				// them in the outermost coordinate space.
				for (int i = 0; i < sizes.Count; i++)
				{
					Rectangle r = (Rectangle) sizes[i];

					r.X += s.Width;
					r.Y += s.Height;

					sizes[i] = r;
				}

				// The comparison uses matteNum's 1-based value before it is incremented. The
				// chosen matte is adjusted against the rectangle it surrounds.
				if (lastActiveMatte == matteNum++)
				{
					matte.AdjustToDesiredAspect(newImageRect, aspectRatio);
				}

				newImageRect = (Rectangle) sizes[sizes.Count - 1];
				// The next inner rectangle is the previous one grown by twice the border. For
				// example, 100x80 with a 5x5 border gives 110x90 at the origin.
				sizes.Add(new Rectangle(0, 0, newImageRect.Width + 2*s.Width, newImageRect.Height + 2*s.Height));
				newImageRect = (Rectangle) sizes[sizes.Count - 1];
			}

			return newFramer;
		}

		/// <summary>
		/// Returns 0 for a point on the picture, k for a point in the k-th matte (counting from 1),
		/// and -1 outside everything. loc is in the framed image's coordinates.
		/// </summary>
		public int GetRegion(Point loc, Image image)
		{
			int matteNum = 0;
			ArrayList rects = new ArrayList();
			Rectangle newImageRect =  new Rectangle(0, 0, image.Width, image.Height);
			rects.Add(newImageRect);

			foreach (Matte matte in FrameList)
			{
				Size s = matte.CalcBoundingRect(new Rectangle(0, 0, newImageRect.Width, newImageRect.Height));

				for (int i = 0; i < rects.Count; i++)
				{
					Rectangle r = (Rectangle) rects[i];

					r.X += s.Width;
					r.Y += s.Height;

					rects[i] = r;
				}

				newImageRect = (Rectangle) rects[rects.Count - 1];
				rects.Add(new Rectangle(0, 0, newImageRect.Width + 2*s.Width, newImageRect.Height + 2*s.Height));
				newImageRect = (Rectangle) rects[rects.Count - 1];
			}

			// The rectangles run from innermost to outermost, so the first hit is the tightest
			// region. For example, with a 100x80 picture and a 5-pixel border, the picture sits at
			// (5,5) and the point (2,2) returns 1.
			foreach (Rectangle r in rects)
			{
				if (r.Contains(loc)) { return matteNum; }
				matteNum++;
			}

			return -1;
		}

		public SizeF ExpansionFactor(Image sourceImage)
		{
			Rectangle newImageRect =  new Rectangle(0, 0, sourceImage.Width, sourceImage.Height);

			foreach (Matte matte in FrameList)
			{
				Size s = matte.CalcBoundingRect(new Rectangle(0, 0, newImageRect.Width, newImageRect.Height));
				// Inflate adds the border on every side, matching calcNewSize. A 100-pixel width
				// growing to 110 gives a factor of 1.1.
				newImageRect.Inflate(s.Width, s.Height);
			}

			return new SizeF((float) newImageRect.Width / sourceImage.Width,
							 (float) newImageRect.Height / sourceImage.Height);
		}

		/// <summary>
		/// matteNum indexes FrameList directly, so it must be 0 to 3. The null check covers only
		/// null entries, not out-of-range numbers.
		/// </summary>
		public void SetMatteColor(int matteNum, Color color)
		{
			Matte matte = (Matte) FrameList[matteNum];
			if (matte != null) { matte.Color = color; }
		}
		public Color GetMatteColor(int matteNum)
		{
			Matte matte = (Matte) FrameList[matteNum];
			if (matte != null) { return matte.Color; }
			// Gray is returned only for a null entry in the list.
			return Color.Gray;
		}

		/// <summary>
		/// Runs once before a batch. With QueryOnce the editor is shown a single time, and its
		/// dialog result is ignored.
		/// </summary>
		public void Start_Doit(Form parent, IDigitalPhotoAction action, out UtilityAttributes input, out UtilityAttributes output, ref ArrayList fileList)
		{
			input  = UtilityAttributes.IsIdempotent;
			output = UtilityAttributes.IsIdempotent;
			if (parent != null && Query == BatchSetting.QueryOnce)
			{
				FrameEditor editor = new FrameEditor(this, action);
				editor.ShowDialog();
			}
		}

		/// <summary>
		/// Replaces image with a new, larger bitmap holding the picture and all mattes. It returns
		/// Nothing when the instance is inactive or the per-image dialog is cancelled; in those
		/// cases image is left as it was.
		/// </summary>
		public UtilityAttributes Doit(ref Image image, ref ArrayList encoderParameters, ref string destinationFile, string sourceFile, Form parent, IDigitalPhotoAction action, UtilityAttributes changed)
		{
			if (!active) // Added v1.2 - quit if not invoked from right caller.
			{
				return UtilityAttributes.Nothing;
			}

			if (parent != null && Query == BatchSetting.QueryPerImage)
			{
				FrameEditor editor = new FrameEditor(this, action, image);

				DialogResult result = editor.ShowDialog();

				if (result == DialogResult.Cancel)
				{
					// Cancelling asks the action to stop the whole run, not just to skip this
					// image.
					action.CancelDoit();
					return UtilityAttributes.Nothing;
				}
			}

			Size newSize = calcNewSize(image);

			// Borders are symmetric, so half of the growth is the total border on each side. For
			// example, 100 growing to 130 puts the picture at 15.
			int dx = (newSize.Width - image.Width) / 2;
			int dy = (newSize.Height - image.Height) / 2;

			// The new bitmap takes its resolution from a Graphics on the source image; an
			// indexed-pixel picture, on which no Graphics can be made, lends a full-colour copy.
			Image resolutionSource = (image.PixelFormat & PixelFormat.Indexed) != 0 ? new Bitmap(image) : image;
			Graphics sourceGraphics = Graphics.FromImage(resolutionSource);
			Bitmap output = new Bitmap(newSize.Width, newSize.Height, sourceGraphics);
			sourceGraphics.Dispose();
			if (resolutionSource != image) resolutionSource.Dispose();

			Graphics g = Graphics.FromImage(output);
			// After this translation, the picture and every matte are drawn in coordinates whose
			// origin is the picture's top-left corner.
			g.TranslateTransform(dx, dy);
			g.DrawImage(image, 0, 0);

			Size newImageSize = new Size(image.Width, image.Height);
			// Each matte receives the OutsideDepth of the matte just inside it, or 0 when that
			// matte is inactive. The top matte starts at 0.
			int depth = 0;

			foreach (Matte matte in FrameList)
			{
				// Matte1 is the first entry, so newImageSize is still the picture size here, and
				// the texture covers only the picture.
				if (matte == Matte1 && PaperTexture != null)
				{
					Rectangle r = new Rectangle(0, 0, newImageSize.Width, newImageSize.Height);

					matte.DrawTexture(
						g, PaperTexture, PaperTextureRelief, PaperTextureSize,
						new Region(r), r, 0, 0, true);																
				}

				matte.render(g, depth, newImageSize.Width, newImageSize.Height);

				if (matte.Active) { depth = matte.OutsideDepth; }
				else              { depth = 0;					}

				// The size is grown after rendering so that each matte is drawn around exactly
				// what lies inside it.
				Size s = matte.CalcBoundingRect(new Rectangle(0, 0, newImageSize.Width, newImageSize.Height));
				newImageSize.Width  += 2*s.Width;
				newImageSize.Height += 2*s.Height;

				// The size has already grown past Matte2, so the reflection spans out to Matte2's
				// outer edge. Load or draw errors are swallowed, and the glass image is disposed
				// in every case.
				if (matte == Matte2 && reflection != null)
				{
					Image glass = null;
					try
					{
						glass = Image.FromFile(reflection);
						matte.Reflection(g, glass, reflectionRelief,
									     new Rectangle(0, 0, newImageSize.Width, newImageSize.Height));
					} catch {}
					finally { if (glass != null) { glass.Dispose(); } }
				}
			}
			g.Dispose();

			if (output != null)
			{
				// EXIF and other metadata are copied so the framed output keeps the source's
				// properties.
				// libgdiplus (Mono) keeps no properties on an in-memory bitmap and refuses them;
				// there the picture is framed without its metadata.
				try { foreach (PropertyItem i in image.PropertyItems) { output.SetPropertyItem(i); } }
				catch (NotSupportedException) { }
				// The ref parameter now points to the new bitmap. The original image object is not
				// disposed here.
				image = output;
			}

			// The image is now the framed picture: a utility after this one (Mailer) takes that.
			return UtilityAttributes.IsIdempotent | UtilityAttributes.IsTransform;
		}

		/// <summary>
		/// No per-batch cleanup is needed.
		/// </summary>
		public void End_Doit(Form parent, IDigitalPhotoAction action)
		{
		}

		/// <summary>
		/// The delegate matches ShowDialog so that the dialog can be marshalled onto the main
		/// window's thread with Invoke. Edit returns true whatever the dialog result.
		/// </summary>
		private delegate DialogResult showDelegate(); // Added v1.2.
		public bool Edit(Form parent, IDigitalPhotoAction action)
		{
			FrameEditor editor = new FrameEditor(this, action);
			if ( Framer.DPUContext.MainWindow.InvokeRequired )
			{
				Framer.DPUContext.MainWindow.Invoke ( new showDelegate ( editor.ShowDialog ) );
			}
			else 
			{
				editor.ShowDialog();
			}
			return true;
		}

		public void InitializeContext(IDPUContext context)
		{
			// The context is stored statically, so the last call sets it for all instances.
			DPUContext = context;
		}

		public string DefaultName
		{
			get { return "Framer"; }
		}

		public string CurrentDescription
		{
			get { return "Create a matted frame"; }
		}

		public string DefaultDescription
		{
			get { return "Create a matted frame for an image"; }
		}

		public ArrayList EncoderParameters
		{
			// This utility supplies no encoder parameters of its own.
			get { return null; }
		}

		public Image Icon
		{
			// Loads FramerIcon.bmp as an embedded resource relative to this type's namespace,
			// creating a new Bitmap on each read.
			get { return new Bitmap(this.GetType(), "FramerIcon.bmp"); }
		}

		public string Status
		{
			get
			{
				return "";
			}
		}

		public UtilityStatus ActionCheck(Form parent, IDigitalPhotoAction action, out string description)
		{
			// Always reports OK with no description.
			description = null;
			return UtilityStatus.OK;
		}

		public UtilityPositionConstraints PositionConstraints
		{
			// Places no limit on where this utility may sit in the pipeline.
			get { return UtilityPositionConstraints.None; }
		}
	}
}
