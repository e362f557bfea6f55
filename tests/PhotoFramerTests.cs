/*
 * Drives the photo-framing window end to end through its menus, keys and dialogs, the way a user
 * would. Each test body runs inside Ui.Run on one shared STA thread. Modal dialogs it opens are
 * answered by the callback passed in; any dialog the callback leaves is handled by Ui's default:
 * message boxes get the named button, file dialogs are closed, other forms get their accept
 * button. Private fields and handlers are reached by reflection through Ui.Field, Ui.SetField and
 * Ui.Call. Results are judged by sampled colours, sizes, registry values, and the files and
 * captions left behind once Ui.Run has returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using DigitalPhotoUtilities;
using Xunit;

namespace Tests
{
	public class PhotoFramerTests
	{
		/// <summary>
		/// Compares only R, G and B, each within the tolerance, and ignores alpha; for example
		/// (250, 0, 0) and (255, 8, 3) pass at the default 12, but fail at a tolerance of 4.
		/// </summary>
		static bool Near(Color a, Color b, int tolerance = 12)
		{
			return Math.Abs(a.R - b.R) <= tolerance && Math.Abs(a.G - b.G) <= tolerance && Math.Abs(a.B - b.B) <= tolerance;
		}

		/// <summary>
		/// Started with false and a file, the window must show no picture, refuse a later
		/// openImageFile, keep its private active flag false, and still offer the Cherry Frame
		/// style.
		/// </summary>
		[Fact]
		public void WithoutAKeyTheProgramStartsInactive()
		{
			string file = Pf.PictureFile(Ui.TempDir(), "a.jpg");
			Ui.Captions.Clear();
			Ui.Run(() =>
			{
				var pf = Pf.Start(false, file);
				Assert.Null(pf.SourceImage);
				Ui.Call(pf, "openImageFile", file);
				Assert.Null(pf.SourceImage);
				Assert.False((bool)Ui.Field(pf, "active"));
				Assert.Contains("Cherry Frame", Pf.Styles(pf).Keys.Cast<string>());
			});
			// Captions is read after Ui.Run returns, because the timer that fills it runs on the
			// UI thread.
			Assert.Contains("Reinstall or contact support@framesoft.example", Ui.Captions);
		}

		/// <summary>
		/// The open dialog is answered with the picture's path. The framed result must be the very
		/// object shown in the picture box. Its top row, sampled one pixel down at mid width, must
		/// match the wall colour.
		/// </summary>
		[Fact]
		public void OpenShowsTheImageFramedInTheStyle()
		{
			string file = Pf.PictureFile(Ui.TempDir(), "a.jpg");
			Ui.Run(() =>
			{
				var pf = Pf.Start();
				Pf.Click(pf, "openItem");
				Assert.Equal(file, pf.SourceFile);
				Assert.Equal("Cherry Frame", Pf.CheckedStyle(pf));
				Bitmap framed = (Bitmap)pf.FramedImage;
				Assert.True(framed.Width > 200 && framed.Height > 150);
				Assert.True(Near(framed.GetPixel(framed.Width / 2, 1), pf.Framer.Wall.Color), "wall");
				Assert.Equal(Color.FromArgb(110, 38, 30).ToArgb(), pf.Framer.Frame.Color.ToArgb());
				Assert.Same(framed, ((PictureBox)Ui.Field(pf, "pictureBox")).Image);
				// A Windows Metafile, which the open dialog offers, is drawn into a bitmap.
				string wmf = Path.Combine(Ui.TempDir(), "m.wmf");
				File.WriteAllBytes(wmf, Convert.FromBase64String("183GmgAAAAAAAGQAZABgAAAAAABxVwEACQAAAygAAAABAAcAAAAAAAUAAAALAgAAAAAFAAAADAJkAGQABwAAAPwCAAD/AAAAAAAEAAAALQEAAAcAAAAbBFAAUAAUABQAAwAAAAAA"));
				Ui.Call(pf, "openImageFile", wmf);
				Assert.Equal(wmf, pf.SourceFile);
				Assert.Equal(new Size(100, 100), pf.SourceImage.Size);
			}, f => Ui.FileDialog(f, file));
		}

		/// <summary>
		/// With three pictures and one text file, a trace runs 0 → 1, then two more steps wrap 1 →
		/// 2 → 0. From 0, Previous wraps back to 2 and then goes to 1. The wrap after three steps
		/// shows that the text file is skipped.
		/// </summary>
		[Fact]
		public void NextAndPreviousWalkTheFolder()
		{
			string dir = Ui.TempDir();
			Pf.PictureFile(dir, "a.jpg"); Pf.PictureFile(dir, "b.png"); Pf.PictureFile(dir, "d.jpg");
			File.WriteAllText(Path.Combine(dir, "c.txt"), "not a picture");
			// The expected order comes from Directory.GetFiles itself, not from sorting names, so
			// the test follows the order the file system lists.
			string[] pictures = Directory.GetFiles(dir).Where(f => !f.EndsWith(".txt")).ToArray();
			Ui.Run(() =>
			{
				var pf = Pf.Opened(pictures[0]);
				Pf.Click(pf, "openNextItem");
				Assert.Equal(pictures[1], pf.SourceFile);
				Pf.Click(pf, "openNextItem");
				Pf.Click(pf, "openNextItem");
				Assert.Equal(pictures[0], pf.SourceFile);
				Pf.Click(pf, "openPreviousItem");
				Assert.Equal(pictures[2], pf.SourceFile);
				Pf.Click(pf, "openPreviousItem");
				Assert.Equal(pictures[1], pf.SourceFile);
			});
		}

		/// <summary>
		/// The file menu's popup is raised before each read of Enabled, so the items are judged in
		/// the state a user opening the menu would see.
		/// </summary>
		[Fact]
		public void CloseEmptiesTheWindow()
		{
			string file = Pf.PictureFile(Ui.TempDir(), "a.jpg");
			Ui.Run(() =>
			{
				var pf = Pf.Opened(file);
				Pf.Popup(pf, "fileMenuItem");
				Assert.True(Pf.Item(pf, "saveItem").Enabled);
				Pf.Click(pf, "closeItem");
				Assert.Null(pf.SourceImage);
				Assert.Null(pf.FramedImage);
				Pf.Popup(pf, "fileMenuItem");
				Assert.False(Pf.Item(pf, "saveItem").Enabled);
				Assert.False(Pf.Item(pf, "emailItem").Enabled);
			});
		}
	
		/// <summary>
		/// With querySaveSize set, saving first shows the sizer and then the save dialog; the
		/// callback tells them apart by type. The saved file must match a render at 0.5 scale in
		/// pixel size and in byte length.
		/// </summary>
		[Fact]
		public void SaveWritesTheSizeAndQualityTheImageSizerChose()
		{
			string dir = Ui.TempDir();
			string file = Pf.PictureFile(dir, "a.jpg"), saved = Path.Combine(dir, "framed.jpg");
			// These are declared outside the lambdas so the values set on the UI thread can be
			// read after Ui.Run has signalled completion.
			PhotoFramer.PhotoFramer pf = null;
			int maximum = 0;
			Ui.Run(() =>
			{
				pf = Pf.Opened(file);
				pf.querySaveSize = true;
				Pf.Click(pf, "saveItem");
			}, f =>
			{
				if (f is PhotoFramer.ImageSizer)
				{
					maximum = ((TrackBar)Ui.Field(f, "qualityBar")).Maximum;
					((ListBox)Ui.Field(f, "sizeListBox")).SelectedIndex = 9;
					((TrackBar)Ui.Field(f, "qualityBar")).Value = 50;
					return Ui.Click(f, "OK");
				}
				// Ui.FileDialog returns false for any form that is not a file dialog, which leaves
				// that form to the default handling.
				return Ui.FileDialog(f, saved);
			});
			Assert.Equal(50, pf.SaveQuality);
			Assert.Equal(100, maximum); // the encoder takes 0-100
			Assert.Equal(9, PhotoFramer.ImageSizer.GetDefaultValue("SaveSize"));
			Image expected = null;
			Ui.Run(() =>
			{
				// The private active flag is set by reflection before RenderSized is called, and
				// the call is made inside Ui.Run so it runs on the UI thread.
				Ui.SetField(pf, "active", true);
				expected = pf.RenderSized(pf.SourceImage, 0.5f);
			});
			var stream = new MemoryStream();
			var parameters = new EncoderParameters(1);
			parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 50L);
			// Encodes the expected render with the encoder at index 1 and quality 50. The saved
			// file must have the same length as this stream.
			expected.Save(stream, ImageCodecInfo.GetImageEncoders()[1], parameters);
			using (Image image = Image.FromFile(saved)) Assert.Equal(expected.Size, image.Size);
			Assert.Equal(stream.Length, new FileInfo(saved).Length);
		}

		/// <summary>
		/// One edit-menu item toggles between undo and redo, and its text names the action. Undo
		/// returns every override to Transparent; redo restores the exact suggested colours.
		/// </summary>
		[Fact]
		public void UndoAndRedoAColourChange()
		{
			string file = Pf.PictureFile(Ui.TempDir(), "a.jpg");
			Ui.Run(() =>
			{
				var pf = Pf.Opened(file);
				Pf.Click(pf, "suggestColorsItem");
				object[] suggested = Pf.Overrides(pf).ToArray();
				Assert.NotEqual(Color.Transparent, suggested[0]);
				Pf.Popup(pf, "editMenuItem");
				Assert.Equal("Undo Suggest Colors", Pf.Item(pf, "undoItem").Text);
				Pf.Click(pf, "undoItem");
				Assert.All(Pf.Overrides(pf).Cast<Color>(), c => Assert.Equal(Color.Transparent, c));
				Pf.Popup(pf, "editMenuItem");
				Assert.Equal("Redo Suggest Colors", Pf.Item(pf, "undoItem").Text);
				Pf.Click(pf, "undoItem");
				Assert.Equal(suggested, Pf.Overrides(pf).ToArray());
			});
		}

		/// <summary>
		/// A 400×300 picture is used. The ±1 range allows for rounding at 50% and 200%. Zooming out
		/// from 2.0 gives 1.8, which is 2.0 × 0.9. Ctrl+Shift+Oemplus then gives 1.98, which is 1.8
		/// × 1.1. Auto-fit stores zoom as -1.
		/// </summary>
		[Fact]
		public void ZoomItemsAndKeysScaleThePicture()
		{
			string file = Pf.PictureFile(Ui.TempDir(), "a.jpg", 400, 300);
			Ui.Run(() =>
			{
				var pf = Pf.Opened(file);
				var box = (PictureBox)Ui.Field(pf, "pictureBox");
				Pf.Click(pf, "percent50Item");
				Assert.InRange(box.Width, pf.FramedImage.Width / 2 - 1, pf.FramedImage.Width / 2 + 1);
				Assert.True(Pf.Item(pf, "percent50Item").Checked);
				Pf.Click(pf, "percent200Item");
				Assert.InRange(box.Width, pf.FramedImage.Width * 2 - 1, pf.FramedImage.Width * 2 + 1);
				Pf.Click(pf, "zoomOutItem");
				Assert.Equal(1.8f, (float)Ui.Field(pf, "zoom"), 3);
				Assert.False(Pf.Item(pf, "percent200Item").Checked);
				// OnKeyDown is protected, so it is invoked through reflection on Control; the key
				// is handled with no focus and no real keystroke.
				typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.Invoke(pf, new object[] { new KeyEventArgs(Keys.Oemplus | Keys.Control | Keys.Shift) });
				Assert.Equal(1.98f, (float)Ui.Field(pf, "zoom"), 3);
				Pf.Click(pf, "autoFitItem");
				Assert.True(Pf.Item(pf, "autoFitItem").Checked);
				Assert.Equal(-1f, (float)Ui.Field(pf, "zoom"));
			});
		}

		/// <summary>
		/// Pixel (5, 5) lies in the red quarter of a 120×80 picture. A right turn makes the picture
		/// 80×120 and moves that pixel to (80−1−5, 5) = (74, 5). Two left turns make one net left
		/// turn from the original, moving it to (5, 120−1−5) = (5, 114).
		/// </summary>
		[Fact]
		public void RotateTurnsThePicture()
		{
			string file = Pf.PictureFile(Ui.TempDir(), "a.jpg", 120, 80);
			Ui.Run(() =>
			{
				var pf = Pf.Opened(file);
				Color topLeft = ((Bitmap)pf.SourceImage).GetPixel(5, 5);
				Pf.Click(pf, "rotateRightItem");
				Assert.Equal(new Size(80, 120), pf.SourceImage.Size);
				Assert.True(Near(((Bitmap)pf.SourceImage).GetPixel(74, 5), topLeft, 40));
				Pf.Click(pf, "rotateLeftItem");
				Pf.Click(pf, "rotateLeftItem");
				Assert.Equal(new Size(80, 120), pf.SourceImage.Size);
				Assert.True(Near(((Bitmap)pf.SourceImage).GetPixel(5, 114), topLeft, 40));
				Assert.True(pf.FramedImage.Height > pf.FramedImage.Width);
			});
		}

		[Fact]
		public void NewDuplicateRenameDeleteAndChooseStyles()
		{
			// The name prompts are answered in call order: new gives Mine, duplicate gives Copy,
			// rename turns Copy into Renamed. Message boxes get "Yes", which lets the delete go
			// ahead.
			var names = new Queue<string>(new[] { "Mine", "Copy", "Renamed" });
			Ui.Run(() =>
			{
				var pf = Pf.Start();
				Pf.Click(pf, "newStyleItem");
				Assert.Equal("Mine", Pf.CheckedStyle(pf));
				pf.Framer.Matte1.Color = Color.Olive;
				Pf.Click(pf, "duplicateStyleItem");
				Assert.Equal("Copy", Pf.CheckedStyle(pf));
				Assert.Equal(Color.Olive.ToArgb(), pf.Framer.Matte1.Color.ToArgb());
				// A duplicate keeps the edited matte colour but must be a separate style object.
				Assert.NotSame(Pf.Styles(pf)["Mine"], Pf.Styles(pf)["Copy"]);
				Pf.Click(pf, "renameStyleItem");
				Assert.Equal(new[] { "Cherry Frame", "Mine", "Renamed" }, Pf.Styles(pf).Keys.Cast<string>().OrderBy(k => k));
				Pf.Click(pf, "deleteStyleItem");
				Assert.False(Pf.Styles(pf).ContainsKey("Renamed"));
				MenuItem cherry = ((MenuItem)Ui.Field(pf, "frameMenu")).MenuItems.Cast<MenuItem>().First(m => m.Text == "Cherry Frame");
				cherry.PerformClick();
				Assert.Equal("Cherry Frame", Pf.CheckedStyle(pf));
				// Choosing a style from the frame menu makes the window's framer the style's first
				// utility itself, not a copy of it.
				Assert.Same(((PhotoFramer.SimpleAction)Pf.Styles(pf)["Cherry Frame"]).GetUtilities()[0], pf.Framer);
			}, f =>
			{
				if (f is PhotoFramer.ActionNamer) { ((TextBox)Ui.Field(f, "nameBox")).Text = names.Dequeue(); return Ui.Click(f, "OK"); }
				if (f is FrameEditor) return Ui.Click(f, "OK");
				return false;
			}, "Yes");
		}

		/// <summary>
		/// Import names the style after the file name without its extension, so "Blue Look.dpuu"
		/// becomes "Blue Look". Loading all styles restores a style removed from the list after
		/// saving, and keeps it checked.
		/// </summary>
		[Fact]
		public void ExportImportAndSaveLoadAllStyles()
		{
			string dir = Ui.TempDir();
			string export = Path.Combine(dir, "Blue Look.dpuu"), all = Path.Combine(dir, "all.pfsf");
			// The file dialog callback reads next when each dialog appears, so next is set just
			// before each click that opens one.
			string next = null;
			Ui.Run(() =>
			{
				var pf = Pf.Start();
				pf.Framer.Wall.Color = Color.SteelBlue;
				next = export; Pf.Click(pf, "exportStyleItem");
				Pf.Click(pf, "importStyleItem");
				Assert.Equal("Blue Look", Pf.CheckedStyle(pf));
				Assert.Equal(Color.SteelBlue.ToArgb(), pf.Framer.Wall.Color.ToArgb());
				Assert.NotSame(Pf.Styles(pf)["Cherry Frame"], Pf.Styles(pf)["Blue Look"]);

				next = all; Pf.Click(pf, "saveAllStylesItem");
				Pf.Styles(pf).Remove("Blue Look");
				Pf.Click(pf, "loadAllStylesMenu");
				Assert.Equal(new[] { "Blue Look", "Cherry Frame" }, Pf.Styles(pf).Keys.Cast<string>().OrderBy(k => k));
				Assert.Equal("Blue Look", Pf.CheckedStyle(pf));

				// A utility file that holds no style (here a Mailer's) is refused, not added.
				next = Path.Combine(dir, "Mail.dpuu");
				// The file is written with SoapFormatter, the same format the other style files in
				// these tests are read with.
				using (Stream file = File.Create(next)) new SoapFormatter().Serialize(file, new Mailer());
				Pf.Click(pf, "importStyleItem");
				Assert.False(Pf.Styles(pf).ContainsKey("Mail"));
			}, f => Ui.FileDialog(f, next));
		}

		/// <summary>
		/// The window is shown at 100% and DoEvents lets pending layout and paint messages run.
		/// Only then are imageRect and the picture box coordinates meaningful.
		/// </summary>
		[Fact]
		public void ClickOnAMattePaintsItAndColoursCanBeSuggestedAndReverted()
		{
			string file = Pf.PictureFile(Ui.TempDir(), "a.jpg", 400, 300);
			Ui.Run(() =>
			{
				var pf = Pf.Opened(file);
				pf.Show();
				Pf.Click(pf, "percent100Item");
				Application.DoEvents();
				var box = (PictureBox)Ui.Field(pf, "pictureBox");
				Size matte1 = pf.Framer.Matte1.CalcBoundingRect(new Rectangle(0, 0, 400, 300));
				Rectangle picture = (Rectangle)Ui.Field(pf, "imageRect");
				Assert.Equal(new Size(400, 300), picture.Size);

				// pictureBox_Click receives EventArgs.Empty, so the clicked point has to come from
				// the real cursor position set here. Ten pixels inside the picture falls in its
				// red quarter.
				Cursor.Position = box.PointToScreen(new Point(picture.X + 10, picture.Y + 10));
				Application.DoEvents();
				Ui.Call(pf, "pictureBox_Click", box, EventArgs.Empty);
				Color picked = (Color)Ui.Field(pf, "currentColor");
				Assert.True(Near(picked, Color.Red, 40));

				// This point sits half the first matte's bounding width to the left of the
				// picture, at mid height. A click there must set the first override to the picked
				// colour and paint the framed image with it.
				Point onMatte = new Point(picture.X - matte1.Width / 2, picture.Y + 150);
				Cursor.Position = box.PointToScreen(onMatte);
				Application.DoEvents();
				Ui.Call(pf, "pictureBox_Click", box, EventArgs.Empty);
				Assert.Equal(picked, Pf.Overrides(pf)[0]);
				Assert.True(Near(((Bitmap)pf.FramedImage).GetPixel(onMatte.X, onMatte.Y), picked, 40));

				Pf.Click(pf, "suggestColorsItem");
				Color[] scheme = (Color[])Ui.Field(pf, "colorScheme");
				Assert.Contains(Pf.Overrides(pf)[0], scheme.Cast<object>());
				Assert.Contains(Pf.Overrides(pf)[1], scheme.Cast<object>());
				Pf.Click(pf, "styleColorItem");
				Assert.All(Pf.Overrides(pf).Cast<Color>(), c => Assert.Equal(Color.Transparent, c));
				MenuItem colors = Pf.Item(pf, "colorsItem");
				// The colours submenu must list exactly 16 suggested-colour entries.
				Assert.Equal(16, colors.MenuItems.Cast<MenuItem>().Count(m => m.Text.StartsWith("Suggested Color")));
				pf.Close();
			});
		}

		/// <summary>
		/// Options set in the dialog must survive disposal of the window and be read by a newly
		/// constructed one. Unchecking auto-update must store "manual" under the online-update
		/// registry key.
		/// </summary>
		[Fact]
		public void OptionsAreReadBackAtTheNextStart()
		{
			Ui.Run(() =>
			{
				var pf = Pf.Start();
				Pf.Click(pf, "optionItem");
				Ui.Call(pf, "Dispose");
				var again = new PhotoFramer.PhotoFramer(new string[0]);
				Assert.Equal(new object[] { true, false, 55, 45, "-x", true },
					new object[] { again.querySaveSize, again.queryPrintSize, again.SaveQuality, again.EmailQuality, again.FileNameTag, again.Downsample });
				Assert.Equal("manual", Application.UserAppDataRegistry.GetValue(PhotoFramer.PhotoFramerInstaller.OnlineUpdateKey));
			}, f =>
			{
				if (!(f is PhotoFramer.Options)) return false;
				((CheckBox)Ui.Field(f, "querySaveSizeBox")).Checked = true;
				((CheckBox)Ui.Field(f, "queryPrintSizeBox")).Checked = false;
				((CheckBox)Ui.Field(f, "downsampleBox")).Checked = true;
				((CheckBox)Ui.Field(f, "autoUpdateBox")).Checked = false;
				((TextBox)Ui.Field(f, "saveQualityBox")).Text = "55";
				((TextBox)Ui.Field(f, "emailQualityBox")).Text = "45";
				((TextBox)Ui.Field(f, "fileNameTagBox")).Text = "-x";
				return Ui.Click(f, "OK");
			});
		}

		[Fact]
		public void UpdateCheckReadsTheLocalUpdateFile()
		{
			// Overwrites the update file next to the test binaries with a SOAP table claiming
			// version 9.0.0.0. The shipped bytes are restored in finally even if an assertion
			// fails.
			string update = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VersionInfo.xml");
			byte[] shipped = File.ReadAllBytes(update);
			try
			{
				var newest = new Hashtable();
				newest["PhotoFramer"] = new Version(9, 0, 0, 0);
				using (Stream s = File.Create(update)) new SoapFormatter().Serialize(s, newest);
				Ui.Captions.Clear();
				Ui.Run(() =>
				{
					var pf = Pf.Start();
					Assert.Contains("New version available", Ui.Captions);
					Ui.Captions.Clear();
					Pf.Click(pf, "checkNewVersionItem");
					File.Delete(update);
					Pf.Click(pf, "checkNewVersionItem");
				}, f => f is PhotoFramer.VersionInfo && Ui.Click(f, "Check Now") && Ui.Click(f, "OK"));
				// Captions were cleared after the startup notice, so only the two manual checks
				// remain. The first check succeeds while the file exists; the second fails after
				// it is deleted.
				Assert.Equal(new[] { "Check for New Version", "New version available", "Check for New Version", "Version check failed" }, Ui.Captions);
				// The next-check time is stored as a tick count that is read back through its
				// string form.
				long next = Convert.ToInt64(Application.UserAppDataRegistry.GetValue(PhotoFramer.PhotoFramerInstaller.VersionCheckKey).ToString());
				Assert.True(new DateTime(next) > DateTime.Now.AddDays(6));
			}
			finally
			{
				File.WriteAllBytes(update, shipped);
			}
		}

		/// <summary>
		/// The sizer is answered with index 3, and the size it reports is recorded. The attachment,
		/// found beside the single message in the outbox, must have that size with its long side
		/// between 300 and 320.
		/// </summary>
		[Fact]
		public void EmailCarriesTheFramedPicture()
		{
			string outbox = MailerTests.NewOutbox();
			string file = Pf.PictureFile(Ui.TempDir(), "holiday.jpg", 400, 300);
			Size sent = Size.Empty;
			Ui.Run(() =>
			{
				var pf = Pf.Opened(file);
				Pf.Click(pf, "emailItem");
			}, f =>
			{
				if (!(f is PhotoFramer.ImageSizer)) return false;
				((ListBox)Ui.Field(f, "sizeListBox")).SelectedIndex = 3;
				sent = ((PhotoFramer.ImageSizer)f).Image.Size;
				return Ui.Click(f, "OK");
			});
			string attachment = Path.Combine(Path.ChangeExtension(Assert.Single(MailerTests.Messages(outbox)), ".files"), "holiday.jpg");
			using (Image image = Image.FromFile(attachment))
			{
				Assert.Equal(sent, image.Size);
				Assert.InRange(Math.Max(image.Width, image.Height), 300, 320);
			}
		}

		[Fact]
		public void ClosingSavesTheStyleList()
		{
			Ui.Run(() =>
			{
				var pf = Pf.Start();
				pf.Show();
				// addNewStyle is called by reflection and any dialog it opens gets the default
				// answer. Closing the window must write both styles to the style file and record
				// the new one as selected.
				Ui.Call(pf, "addNewStyle");
				pf.Close();
			});
			using (Stream s = File.OpenRead(Pf.StyleFile))
			{
				var styles = (Hashtable)new SoapFormatter().Deserialize(s);
				Assert.Equal(new[] { "Cherry Frame", "MyStyle1" }, styles.Keys.Cast<string>().OrderBy(k => k));
			}
			Assert.Equal("MyStyle1", Application.UserAppDataRegistry.GetValue("SelectedStyle"));
		}

		[Fact]
		public void OnlineHelpAndReportBugHandTheirAddressToTheOpener()
		{
			string dir = Ui.TempDir(), handed = Path.Combine(dir, "handed");
			// A fake xdg-open placed first on PATH writes its arguments, one per line, to a
			// temporary file and then moves it into place. The test therefore never reads a
			// half-written file.
			File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\nprintf '%s\\n' \"$@\" > " + handed + ".tmp && mv " + handed + ".tmp " + handed + "\n");
			// The script needs the execute bit before the process launcher can run it.
			System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "xdg-open")).WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
			Func<string, string> click = item =>
			{
				Ui.Run(() => Pf.Click(Pf.Start(), item));
				// Polls up to 100 times at 100 ms, about ten seconds, because the opener runs in a
				// separate process.
				for (int i = 0; i < 100 && !File.Exists(handed); i++) System.Threading.Thread.Sleep(100);
				string argument = File.ReadAllText(handed);
				File.Delete(handed);
				return argument;
			};
			try
			{
				// Each expected value ends in a newline because printf writes each argument as its
				// own line. The first item must hand over the manual's web address, the second a
				// mailto link with subject and body.
				Assert.Equal("http://www.framesoft.example/PhotoFramer/manual/manual.htm\n", click("helpItem"));
				Assert.Equal("mailto:support@framesoft.example?subject=Bug report/Feature request&body=Hi, I would like to report/request the following:\n", click("menuBugReport"));
			}
			finally
			{
				// PATH is restored so the fake opener does not leak into later tests.
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}
	}
}
