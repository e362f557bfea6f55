/*
 * Tests the Framer by framing generated pictures and checking sizes, pixels, regions, copies,
 * aspect adjustment and serialized settings, along with Fraction arithmetic and the frame editor.
 * Borders predicts the framed size and the picture's offset from each matte's own
 * CalcBoundingRect, so the checks follow whatever the default mattes add. Frame calls Doit with no
 * file, context or action. Tests that open dialogs run inside Ui.Run with a handler for each form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;
using System.Windows.Forms;
using DigitalPhotoUtilities;
using Xunit;

namespace Tests
{
	public class FramerTests
	{
		/// <summary>
		/// Grows the size matte by matte in FrameList order, asking each matte for its border
		/// against the size reached so far. offset sums the borders, so it ends at the picture's
		/// top-left corner in the framed image. For example, a 400 x 300 picture whose first matte
		/// reports 10 x 8 becomes 420 x 316 with offset (10, 8) before the next matte is asked.
		/// </summary>
		static Size Borders(Framer framer, Size picture, out Point offset)
		{
			offset = Point.Empty;
			foreach (Matte m in framer.FrameList)
			{
				Size s = m.CalcBoundingRect(new Rectangle(Point.Empty, picture));
				offset.Offset(s.Width, s.Height);
				picture = new Size(picture.Width + 2 * s.Width, picture.Height + 2 * s.Height);
			}
			return picture;
		}

		/// <summary>
		/// Compares only red, green and blue, each within the tolerance; alpha is ignored.
		/// </summary>
		static bool Near(Color a, Color b, int tolerance = 12)
		{
			return Math.Abs(a.R - b.R) <= tolerance && Math.Abs(a.G - b.G) <= tolerance && Math.Abs(a.B - b.B) <= tolerance;
		}

		static Image Frame(Framer framer, Image picture)
		{
			ArrayList parameters = new ArrayList();
			string destination = null;
			// Doit may replace the image through its ref parameter, so the returned picture is the
			// framed one rather than the argument.
			framer.Doit(ref picture, ref parameters, ref destination, null, null, null, UtilityAttributes.Nothing);
			return picture;
		}

		[Fact]
		public void DoitFramesThePicture()
		{
			Framer framer = new Framer();
			framer.Matte1.Texture = "Linen"; // a white placeholder
			framer.Matte1.TextureDepth = 30;
			string file = Path.Combine(Ui.TempDir(), "p.jpg");
			Ui.Picture(400, 300).Save(file, ImageFormat.Jpeg);
			Bitmap source = (Bitmap)Image.FromFile(file);
			// PropertyItem has no public constructor, so an uninitialized instance is created and
			// filled in. Len must equal the byte count of Value, which here includes the trailing
			// zero byte.
			PropertyItem tag = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));
			tag.Id = 0x010e; tag.Type = 2; tag.Value = Encoding.ASCII.GetBytes("title\0"); tag.Len = tag.Value.Length;
			source.SetPropertyItem(tag);

			Point offset;
			Size expected = Borders(framer, source.Size, out offset);
			Bitmap framed = (Bitmap)Frame(framer, source);

			Assert.Equal(expected, framed.Size);
			// The points at a quarter and at three quarters of 400 x 300, shifted by the border
			// offset, must match exactly, so the picture is placed unscaled at that offset.
			Assert.Equal(source.GetPixel(100, 75).ToArgb(), framed.GetPixel(offset.X + 100, offset.Y + 75).ToArgb());
			Assert.Equal(source.GetPixel(300, 225).ToArgb(), framed.GetPixel(offset.X + 300, offset.Y + 225).ToArgb());
			// Row 1 at the middle column lies in the outermost band, which must be near beige
			// within the default tolerance of 12.
			Assert.True(Near(framed.GetPixel(framed.Width / 2, 1), Color.Beige), "wall");
			// Matte1's border is computed against the bare picture, so offset.Y minus half its
			// height samples the middle of the band directly above the picture.
			Size matte1 = framer.Matte1.CalcBoundingRect(new Rectangle(Point.Empty, source.Size));
			// Wheat with 30 % of white over it.
			Assert.True(Near(framed.GetPixel(framed.Width / 2, offset.Y - matte1.Height / 2), Color.FromArgb(248, 232, 202), 6), "textured inner matte");
			// libgdiplus keeps no metadata on the new bitmap; elsewhere it is copied.
			if (Type.GetType("Mono.Runtime") == null) Assert.Contains(framed.PropertyIdList, id => id == 0x010e);
		}

		[Fact]
		public void BatchAsksOnceOrPerImageAndACancelStopsIt()
		{
			// Counts every FrameEditor opened. Under the default Query, Start_Doit asks nothing.
			// The first Doit's editor is cancelled, so nothing changes and the action is marked
			// cancelled. The second editor sets Matte1 to 40 wide and the picture is framed. After
			// switching to QueryOnce, Start_Doit asks and the next Doit frames without asking, so
			// asked ends at 3.
			int asked = 0;
			Ui.Run(() =>
			{
				Framer framer = new Framer();
				var action = new PhotoFramer.SimpleAction(framer);
				Form parent = new Form();
				UtilityAttributes input, output;
				ArrayList files = new ArrayList(), parameters = new ArrayList();
				string destination = null;
				framer.Start_Doit(parent, action, out input, out output, ref files);
				Assert.Equal(0, asked);
				Image image = Ui.Picture(100, 80);
				Assert.Equal(UtilityAttributes.Nothing, framer.Doit(ref image, ref parameters, ref destination, null, parent, action, UtilityAttributes.Nothing));
				Assert.True(action.DoitCancelled);

				Point offset;
				Assert.NotEqual(UtilityAttributes.Nothing, framer.Doit(ref image, ref parameters, ref destination, null, parent, action, UtilityAttributes.Nothing));
				Assert.Equal(40, framer.Matte1.Width);
				Assert.Equal(Borders(framer, new Size(100, 80), out offset), image.Size);

				framer.Query = Framer.BatchSetting.QueryOnce;
				framer.Start_Doit(parent, action, out input, out output, ref files);
				Assert.NotEqual(UtilityAttributes.Nothing, framer.Doit(ref image, ref parameters, ref destination, null, parent, action, UtilityAttributes.Nothing));
				Assert.True(image.Width > 100);
			}, f =>
			{
				if (!(f is FrameEditor)) return false;
				if (++asked == 2) ((TextBox)Ui.Field(f, "matte1WidthBox")).Text = "40";
				return Ui.Click(f, asked == 1 ? "Cancel" : "OK");
			});
			Assert.Equal(3, asked);
		}

		[Fact]
		public void InactiveMattesAddNothing()
		{
			Framer framer = new Framer();
			foreach (Matte m in framer.FrameList) m.Active = false;
			Image framed = Frame(framer, Ui.Picture(40, 30));
			// With every matte inactive, the picture keeps its 40 x 30 size and the expansion
			// factor is exactly 1 in both directions.
			Assert.Equal(new Size(40, 30), framed.Size);
			Assert.Equal(new SizeF(1, 1), framer.ExpansionFactor(Ui.Picture(40, 30)));
		}

		[Fact]
		public void CopyConstructorKeepsEverySetting()
		{
			Framer source = new Framer();
			int i = 0;
			// Gives each matte different values derived from i, with Active true on even i and
			// WidthEqHeight only on the first. The second matte, for instance, gets width 9,
			// height 11 and colour (20, 20, 30).
			foreach (Matte m in source.FrameList)
			{
				i++;
				m.Width = 7 + i; m.Height = 9 + i; m.Color = Color.FromArgb(10 * i, 20, 30); m.Active = i % 2 == 0;
				m.InsideDepth = 3 + i; m.OutsideDepth = 4 + i; m.WidthEqHeight = i == 1; m.Bevel = Matte.BevelAmount.large;
				m.Texture = "T" + i; m.TextureDepth = 40 + i; m.TextureSize = 50 + i;
			}
			source.Frame.Shine = 77; source.Frame.Roundness = 12; source.Frame.ShadowDarkness = 99;
			source.PaperTexture = "Linen"; source.PaperTextureRelief = 12; source.PaperTextureSize = 13;
			source.reflection = "glass.jpg"; source.reflectionRelief = 44;

			Framer copy = new Framer(source);
			for (int k = 0; k < 4; k++)
			{
				Matte a = (Matte)source.FrameList[k], b = (Matte)copy.FrameList[k];
				Assert.NotSame(a, b);
				Assert.Equal(new object[] { a.Width, a.Height, a.Color, a.Active, a.InsideDepth, a.OutsideDepth, a.WidthEqHeight, a.Bevel, a.Texture, a.TextureDepth, a.TextureSize },
					new object[] { b.Width, b.Height, b.Color, b.Active, b.InsideDepth, b.OutsideDepth, b.WidthEqHeight, b.Bevel, b.Texture, b.TextureDepth, b.TextureSize });
			}
			Assert.Equal(new object[] { 77, 12, 99, "Linen", 12, 13, "glass.jpg", 44 },
				new object[] { copy.Frame.Shine, copy.Frame.Roundness, copy.Frame.ShadowDarkness, copy.PaperTexture, copy.PaperTextureRelief, copy.PaperTextureSize, copy.reflection, copy.reflectionRelief });
		}

		[Theory]
		[InlineData(400, 300, 500, 700)]
		[InlineData(300, 400, 1000, 500)]
		public void AdjustAspectRatioReachesTheWantedAspect(int width, int height, int aspectWidth, int aspectHeight)
		{
			Framer framer = new Framer();
			Image picture = Ui.Picture(width, height);
			Framer adjusted = framer.AdjustAspectRatio(picture, new Size(aspectWidth, aspectHeight));
			Image framed = Frame(adjusted, picture);
			// Compared to one decimal place: 400 x 300 framed toward 500 x 700 must come out near
			// 1.4 in height per unit of width, and 300 x 400 toward 1000 x 500 near 0.5.
			Assert.Equal((double)aspectHeight / aspectWidth, (double)framed.Height / framed.Width, 1);
			Assert.Equal(3, framer.Wall.Width);
		}

		[Fact]
		public void GetRegionNumbersPictureMattesAndOutside()
		{
			Framer framer = new Framer();
			Image picture = Ui.Picture(400, 300);
			Point offset;
			Size total = Borders(framer, picture.Size, out offset);
			// Points are in framed-image coordinates: the picture's centre gives 0, the pixel just
			// left of the picture gives 1, the framed corner (0, 0) gives 4, and anything past the
			// framed width gives -1.
			Assert.Equal(0, framer.GetRegion(new Point(offset.X + 200, offset.Y + 150), picture));
			Assert.Equal(1, framer.GetRegion(new Point(offset.X - 1, offset.Y + 150), picture));
			Assert.Equal(4, framer.GetRegion(new Point(0, 0), picture));
			Assert.Equal(-1, framer.GetRegion(new Point(total.Width + 1, 0), picture));
		}

		[Fact]
		public void ExpansionFactorIsTheFramedSizeOverThePicture()
		{
			Framer framer = new Framer();
			Image picture = Ui.Picture(400, 300);
			Point offset;
			Size total = Borders(framer, picture.Size, out offset);
			SizeF factor = framer.ExpansionFactor(picture);
			Assert.Equal(total.Width / 400f, factor.Width, 3);
			Assert.Equal(total.Height / 300f, factor.Height, 3);
		}

		[Fact]
		public void FramerSurvivesSoapRoundTripAndOldBoolBevelLoads()
		{
			Framer framer = new Framer();
			framer.Matte2.Color = Color.Navy; framer.Matte2.Bevel = Matte.BevelAmount.small;
			framer.Query = Framer.BatchSetting.QueryOnce; framer.PaperTexture = "Linen";
			var stream = new MemoryStream();
			new SoapFormatter().Serialize(stream, framer);
			string soap = Encoding.UTF8.GetString(stream.ToArray());

			Framer back = (Framer)new SoapFormatter().Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(soap)));
			Assert.Equal(Color.Navy.ToArgb(), back.Matte2.Color.ToArgb());
			Assert.Equal(Matte.BevelAmount.small, back.Matte2.Bevel);
			Assert.Equal(Framer.BatchSetting.QueryOnce, back.Query);
			Assert.Equal("Linen", back.PaperTexture);

			// Rewrites Bevel elements holding 1 or 2 as the booleans false and true, and NotEqual
			// proves that at least one rewrite happened. The asserts then expect Matte2, saved as
			// small, to load as none, and Matte1 to load as medium.
			string old = System.Text.RegularExpressions.Regex.Replace(soap, "<Bevel[^>]*>1</Bevel>", "<Bevel>false</Bevel>");
			old = System.Text.RegularExpressions.Regex.Replace(old, "<Bevel[^>]*>2</Bevel>", "<Bevel>true</Bevel>");
			Assert.NotEqual(soap, old);
			Framer older = (Framer)new SoapFormatter().Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(old)));
			Assert.Equal(Matte.BevelAmount.none, older.Matte2.Bevel);
			Assert.Equal(Matte.BevelAmount.medium, older.Matte1.Bevel);
		}

		[Fact]
		public void StyleEditorOpensAndKeepsSettings()
		{
			Ui.Run(() =>
			{
				Framer framer = new Framer();
				framer.Matte1.Color = Color.Teal; framer.Matte1.Width = 12; framer.Frame.Texture = "Oak"; framer.Query = Framer.BatchSetting.DontQuery;
				foreach (Image picture in new Image[] { null, Ui.Picture(300, 200) })
				{
					var editor = new FrameEditor(framer, new PhotoFramer.SimpleAction(framer), picture);
					editor.Show();
					Application.DoEvents();
					Assert.NotNull(((PictureBox)Ui.Field(editor, "displayPanel")).Image);
					Assert.Contains("Oak", ((ComboBox)Ui.Field(editor, "frameTextureBox")).Items.Cast<object>());
					Framer copy = new Framer();
					// stuffObj copies the editor's fields into the given Framer, so a fresh Framer
					// must receive the original settings.
					editor.stuffObj(copy);
					Assert.Equal(new object[] { Color.Teal.ToArgb(), 12, "Oak", Framer.BatchSetting.DontQuery },
						new object[] { copy.Matte1.Color.ToArgb(), copy.Matte1.Width, copy.Frame.Texture, copy.Query });

					((TextBox)Ui.Field(editor, "matte1WidthBox")).Text = "wide";
					// A width that is not a positive integer is rejected: Matte1.Width keeps 12,
					// and the rejection message is expected among Ui.Captions after the run.
					editor.stuffObj(copy);
					Assert.Equal(12, copy.Matte1.Width);
					editor.Close();
				}
			});
			Assert.Contains("Value must be a positive integer", Ui.Captions);
		}

		[Fact]
		public void FractionArithmeticAndExposureText()
		{
			// Results come back reduced: 2/3 times 1/2 is 2/6, read as 1/3, and 3/4 over 1/2 is
			// 6/4, read as 3/2. Dividing by a zero fraction gives 0/1. Inverting -1/2 swaps the
			// parts to 2/-1, leaving the sign on the denominator. gcd(0, 12) is 1.
			Assert.Equal("5/6", Fmt(new Fraction(1, 2) + new Fraction(1, 3)));
			Assert.Equal("1/6", Fmt(new Fraction(1, 2) - new Fraction(1, 3)));
			Assert.Equal("1/3", Fmt(new Fraction(2, 3) * new Fraction(1, 2)));
			Assert.Equal("3/2", Fmt(new Fraction(3, 4) / new Fraction(1, 2)));
			Assert.Equal("0/1", Fmt(new Fraction(1, 2) / new Fraction(0, 5)));
			Assert.Equal("2/-1", Fmt(new Fraction(-1, 2).invert()));
			Assert.Equal(4, Fraction.gcd(8, 12));
			Assert.Equal(1, Fraction.gcd(0, 12));
			// ToString reduces before formatting, so 10/2500 prints as 1/250. A zero or whole
			// value prints without a denominator. 5/2 prints as a one-decimal number in the
			// current culture, which is why it is compared with 2.5f formatted by F1.
			Assert.Equal("1/250", new Fraction(10, 2500).ToString());
			Assert.Equal("-1/250", new Fraction(-10, 2500).ToString());
			Assert.Equal("3/4", new Fraction(6, 8).ToString());
			Assert.Equal((2.5f).ToString("F1"), new Fraction(5, 2).ToString());
			Assert.Equal("0", new Fraction(0, 7).ToString());
			Assert.Equal("3", (string)new Fraction(3, 1));
			Assert.Equal(0.25, (double)new Fraction(1, 4));
		}

		static string Fmt(Fraction f) { return f.Numerator + "/" + f.Denominator; }
	}
}
