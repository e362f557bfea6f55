/*
 * Tests that the installer writes the registry values the program reads, and that printing places
 * the framed picture as the chosen print size, centring and aspect options require. Printed draws
 * a page by invoking OnPrintPage on a white 850 x 1100 bitmap, one pixel per hundredth of an inch,
 * and Drawn measures what was drawn. The last test instead prints to a file and measures it with
 * gs.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using PhotoFramer;
using Xunit;

namespace Tests
{
	public class InstallerAndPrintTests
	{
		[Fact]
		public void InstallerWritesWhereTheProgramReadsAndKeepsTheEarliestStart()
		{
			Pf.ClearRegistry();
			RegistryKey product = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Evdemex\PhotoFramer");
			string[] others = { "1.1.0.0", "1.1.5.0", "1.0.0.0" };
			product.CreateSubKey(others[0]).SetValue("PictureVentString", "500");
			product.CreateSubKey(others[1]).SetValue("PictureVentString", "200");
			product.CreateSubKey(others[2]).SetValue("PictureVentString", "7");
			try
			{
				PhotoFramerInstaller installer = new PhotoFramerInstaller();
				// As installutil does: Mono's Installer.Install raises no events of its own.
				Ui.Call(installer, "OnAfterInstall", new Hashtable());

				RegistryKey key = Application.UserAppDataRegistry;
				Assert.Equal("200", key.GetValue("PictureVentString").ToString());
				Assert.Equal("automatic", key.GetValue(PhotoFramerInstaller.OnlineUpdateKey));
				Assert.Equal("Cherry Frame", key.GetValue("SelectedStyle"));
				// The version check time is stored as DateTime ticks in a string and must fall
				// within the last five minutes.
				long check = long.Parse(key.GetValue(PhotoFramerInstaller.VersionCheckKey).ToString());
				Assert.InRange(new DateTime(check), DateTime.Now.AddMinutes(-5), DateTime.Now);
			}
			finally
			{
				// The extra version keys are removed even when an assert fails; false skips any
				// that are already missing.
				foreach (string version in others) product.DeleteSubKeyTree(version, false);
			}
		}

		/// <summary>The bounds of what OnPrintPage draws on a white 8.5 x 11 inch page.</summary>
		static Rectangle Printed(PhotoFramer.PhotoFramer pf, Rectangle margins)
		{
			// The bitmap uses hundredths of an inch, the same unit as the page bounds handed to
			// the handler.
			Bitmap page = new Bitmap(850, 1100);
			using (Graphics g = Graphics.FromImage(page))
			{
				g.Clear(Color.White);
				Ui.Call(pf, "OnPrintPage", pf.PrintDoc, new PrintPageEventArgs(g, margins, new Rectangle(0, 0, 850, 1100), null));
			}
			return Drawn(page);
		}

		static Rectangle Drawn(Bitmap page)
		{
			int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;
			for (int y = 0; y < page.Height; y++)
				for (int x = 0; x < page.Width; x++)
				{
					Color c = page.GetPixel(x, y);
					// Transparent and near-white pixels (channel sum above 750) count as
					// background. The result is the bounding box of everything darker, with
					// exclusive right and bottom edges.
					if (c.A == 0 || c.R + c.G + c.B > 3 * 250) continue;
					left = Math.Min(left, x); right = Math.Max(right, x);
					top = Math.Min(top, y); bottom = Math.Max(bottom, y);
				}
			return Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
		}

		static void Near(int expected, int actual)
		{
			Assert.InRange(actual, expected - 2, expected + 2);
		}

		[Fact]
		public void PrintSizesDrivePlacementOnThePage()
		{
			string file = Pf.PictureFile(Ui.TempDir(), "a.jpg", 400, 300);
			Rectangle margins = new Rectangle(100, 100, 650, 900);
			Ui.Run(() =>
			{
				var pf = Pf.Opened(file);
				ArrayList sizes = PrintSizer.StuffSizeList(pf, pf.PrintDoc);
				// The first size entry has a negative width and fills the margin width: 650 wide
				// at (100, 100), with the height scaled by the framed aspect. Every other entry is
				// wider than it is high.
				Assert.True(((PrintSizer.PrintingSize)sizes[0]).Size.Width < 0);
				Assert.All(sizes.Cast<PrintSizer.PrintingSize>().Skip(1), s => Assert.True(s.Size.Width > s.Size.Height));

				PrintSizer.SetPrintSize(pf, pf.PrintDoc, (PrintSizer.PrintingSize)sizes[0]);
				Rectangle fit = Printed(pf, margins);
				Near(100, fit.X); Near(100, fit.Y); Near(650, fit.Width);
				Near(650 * pf.FramedImage.Height / pf.FramedImage.Width, fit.Height);

				// 600 x 400 is six by four inches. The print fits within it at the top-left margin
				// and reaches one of its sides.
				PrintSizer.PrintingSize sixByFour = sizes.Cast<PrintSizer.PrintingSize>().First(s => s.Size == new Size(600, 400));
				PrintSizer.SetPrintSize(pf, pf.PrintDoc, sixByFour);
				Rectangle fixedSize = Printed(pf, margins);
				Near(100, fixedSize.X); Near(100, fixedSize.Y);
				Assert.True(fixedSize.Width <= 602 && fixedSize.Height <= 402);
				Assert.True(Math.Abs(fixedSize.Width - 600) <= 2 || Math.Abs(fixedSize.Height - 400) <= 2);

				pf.CenterPrint = true;
				Rectangle centred = Printed(pf, margins);
				// When centred, the print's middle lands at the page's middle, (425, 550).
				Near(425, centred.X + centred.Width / 2); Near(550, centred.Y + centred.Height / 2);

				pf.AdjustPrintAspectRatio = true;
				Rectangle adjusted = Printed(pf, margins);
				// With aspect adjustment, the print fills the whole 600 x 400.
				Near(600, adjusted.Width); Near(400, adjusted.Height);
			});
		}

		[Fact]
		public void PrintSizerStoresTheChoice()
		{
			string file = Pf.PictureFile(Ui.TempDir(), "a.jpg", 300, 400);
			PhotoFramer.PhotoFramer pf = null;
			Ui.Run(() =>
			{
				pf = Pf.Opened(file);
				new PrintSizer(pf, pf.PrintDoc).ShowDialog();
			}, f =>
			{
				if (!(f is PrintSizer)) return false;
				((ListBox)Ui.Field(f, "sizeListBox")).SelectedIndex = 2;
				((CheckBox)Ui.Field(f, "centerBox")).Checked = true;
				return Ui.Click(f, "Print");
			});
			// For the 300 x 400 picture, the third list entry is 350 x 500, and its index 2 is
			// stored as the PrintSize default.
			Assert.Equal(new Size(350, 500), pf.PrintSize);
			Assert.True(pf.CenterPrint);
			Assert.Equal(2, ImageSizer.GetDefaultValue("PrintSize"));
		}

		[Fact]
		public void PrintLaysTheFramedPictureWithinTheMargins()
		{
			// Printed to a PostScript file through the printer; Mono's printing Graphics has an empty visible clip.
			string file = Pf.PictureFile(Ui.TempDir(), "a.jpg", 400, 300), ps = Path.Combine(Ui.TempDir(), "page.ps");
			Rectangle page = Rectangle.Empty, margins = Rectangle.Empty;
			Ui.Run(() =>
			{
				var pf = Pf.Opened(file);
				pf.PrintDoc.PrinterSettings.PrintToFile = true;
				pf.PrintDoc.PrinterSettings.PrintFileName = ps;
				pf.PrintDoc.PrintPage += (s, e) => { page = e.PageBounds; margins = e.MarginBounds; };
				Pf.Click(pf, "printItem");
			}, f => f is PrintSizer && Ui.Click(f, "Print"));
			// gs with the bbox device writes the bounding box of the marks it renders to standard
			// error.
			var gs = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("gs", "-q -dNOPAUSE -dBATCH -sDEVICE=bbox " + ps) { UseShellExecute = false, RedirectStandardError = true });
			string bbox = gs.StandardError.ReadToEnd();
			gs.WaitForExit();
			// The box is in points from the bottom left; the bounds are in hundredths of an inch from the top left.
			int[] box = System.Text.RegularExpressions.Regex.Match(bbox, @"%%BoundingBox: (\d+) (\d+) (\d+) (\d+)").Groups.Cast<System.Text.RegularExpressions.Group>().Skip(1).Select(g => int.Parse(g.Value) * 100 / 72).ToArray();
			Assert.Equal(4, box.Length);
			// The box's y axis runs up from the bottom, so its top must match the page height
			// minus the top margin. The bottom only has to stay above the bottom margin.
			Near(margins.Left, box[0]); Near(margins.Right, box[2]); Near(page.Height - margins.Top, box[3]);
			Assert.True(box[1] > page.Height - margins.Bottom);
		}
	}
}
