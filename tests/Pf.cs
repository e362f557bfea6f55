/*
 * Prepares a fresh PhotoFramer window for a test. It restores the style file to its first-read
 * contents, empties the application's user registry key, clears the static User and constructs the
 * form with the given arguments. The other helpers reach private members by name through Ui.Field
 * and Ui.Call to open files, fetch menu items and read internal lists.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Tests
{
	/// <summary>
	/// Starts PhotoFramer as Main does, with an empty registry key and the shipped style list.
	/// </summary>
	static class Pf
	{
		/// <summary>
		/// Read on the first Start and written back before every Start and at process exit, so
		/// styles saved by one test never carry into the next test or outlive the run.
		/// </summary>
		static byte[] shippedStyles;
		public static string StyleFile { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PhotoFramer.pfsf"); } }

		public static void ClearRegistry()
		{
			RegistryKey key = Application.UserAppDataRegistry;
			foreach (string name in key.GetValueNames()) key.DeleteValue(name);
			foreach (string name in key.GetSubKeyNames()) key.DeleteSubKeyTree(name);
		}

		/// <summary>
		/// The key check runs and fails (no key is installed); an active program is had only by
		/// setting its private field afterwards.
		/// </summary>
		public static PhotoFramer.PhotoFramer Start(bool activate = true, params string[] args)
		{
			if (shippedStyles == null)
			{
				shippedStyles = File.ReadAllBytes(StyleFile);
				AppDomain.CurrentDomain.ProcessExit += (s, e) => File.WriteAllBytes(StyleFile, shippedStyles);
			}
			File.WriteAllBytes(StyleFile, shippedStyles);
			ClearRegistry();
			PhotoFramer.PhotoFramer.User = null;
			var pf = new PhotoFramer.PhotoFramer(args);
			if (activate) Ui.SetField(pf, "active", true);
			return pf;
		}

		public static MenuItem Item(PhotoFramer.PhotoFramer pf, string name)
		{
			return (MenuItem)Ui.Field(pf, name);
		}

		public static void Click(PhotoFramer.PhotoFramer pf, string name)
		{
			Item(pf, name).PerformClick();
		}

		public static void Popup(PhotoFramer.PhotoFramer pf, string name)
		{
			// OnPopup is protected on MenuItem, so it is invoked through reflection, which runs
			// the popup handlers without showing the menu.
			typeof(MenuItem).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Item(pf, name), new object[] { EventArgs.Empty });
		}

		public static string PictureFile(string dir, string name, int width = 200, int height = 150)
		{
			string file = Path.Combine(dir, name);
			// Saves as PNG only for names ending in .png, and as JPEG otherwise.
			Ui.Picture(width, height).Save(file, name.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Jpeg);
			return file;
		}

		public static PhotoFramer.PhotoFramer Opened(string file)
		{
			var pf = Start();
			Ui.Call(pf, "openImageFile", file);
			return pf;
		}

		public static ArrayList Overrides(PhotoFramer.PhotoFramer pf)
		{
			return (ArrayList)Ui.Field(pf, "overrideColors");
		}

		public static Hashtable Styles(PhotoFramer.PhotoFramer pf)
		{
			return (Hashtable)Ui.Field(pf, "styleList");
		}

		public static string CheckedStyle(PhotoFramer.PhotoFramer pf)
		{
			return ((MenuItem)Ui.Call(pf, "getCheckedStyle")).Text;
		}
	}
}
