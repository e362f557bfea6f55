using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
	/// <summary>
	/// Runs test bodies on one UI thread and answers the modal dialogs they open.
	/// </summary>
	static class Ui
	{
		static Thread thread;
		static readonly Queue<Action> work = new Queue<Action>();
		public static readonly List<string> Captions = new List<string>();

		/// <summary>
		/// Runs body; each modal form it opens goes to answer first (true = handled), else a message
		/// box gets the button named button (else OK), a file dialog is cancelled and another form
		/// gets its AcceptButton.
		/// </summary>
		public static void Run(Action body, Func<Form, bool> answer = null, string button = "No")
		{
			Exception failure = null;
			var done = new ManualResetEvent(false);
			lock (work)
			{
				work.Enqueue(() =>
				{
					var handled = new HashSet<Form>();
					var timer = new System.Windows.Forms.Timer { Interval = 50 };
					timer.Tick += (s, e) =>
					{
						foreach (Form f in new List<Form>(GetOpenForms()))
						{
							if (!f.Visible || !f.Modal || handled.Contains(f)) continue;
							handled.Add(f);
							Captions.Add(f.Text);
							// Answered after this tick, so that a dialog the answer opens is answered too.
							f.BeginInvoke((Action)(() =>
							{
								if (answer != null && answer(f)) return;
								if (f.GetType().Name == "MessageBoxForm") { if (!Click(f, button) && !Click(f, "OK")) f.Close(); }
								else if (f.AcceptButton != null && f.GetType().Name != "DialogForm") f.AcceptButton.PerformClick();
								else f.Close();
							}));
						}
					};
					timer.Start();
					try { body(); } catch (Exception e) { failure = e; }
					finally { timer.Stop(); timer.Dispose(); done.Set(); }
				});
				if (thread == null)
				{
					thread = new Thread(Loop) { IsBackground = true };
					thread.SetApartmentState(ApartmentState.STA);
					thread.Start();
				}
				Monitor.Pulse(work);
			}
			done.WaitOne();
			if (failure != null) throw new Exception(failure.Message, failure);
		}

		static void Loop()
		{
			while (true)
			{
				Action next;
				lock (work)
				{
					while (work.Count == 0) Monitor.Wait(work);
					next = work.Dequeue();
				}
				next();
			}
		}

		static IEnumerable<Form> GetOpenForms()
		{
			foreach (Form f in Application.OpenForms) yield return f;
		}

		/// <summary>Clicks the button of form (at any depth) whose text is text.</summary>
		public static bool Click(Control form, string text)
		{
			foreach (Control c in form.Controls)
			{
				if (c is Button && c.Text.Replace("&", "") == text) { ((Button)c).PerformClick(); return true; }
				if (Click(c, text)) return true;
			}
			return false;
		}

		/// <summary>Answers a file dialog with path; false for any other form.</summary>
		public static bool FileDialog(Form f, string path)
		{
			if (f.GetType().Name != "DialogForm") return false;
			object owner = Field(f, "owner");
			((ComboBox)Field(owner, "fileNameComboBox")).Text = path;
			((Button)Field(owner, "openSaveButton")).PerformClick();
			return true;
		}

		public static object Field(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo fi = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
				if (fi != null) return fi.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		public static void SetField(object o, string name, object value)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo fi = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (fi != null) { fi.SetValue(o, value); return; }
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		public static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, Array.ConvertAll(args, a => a.GetType()), null).Invoke(o, args);
		}

		/// <summary>A picture with a distinct colour in each quarter.</summary>
		public static Bitmap Picture(int width, int height)
		{
			var bm = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			using (var g = Graphics.FromImage(bm))
			{
				g.FillRectangle(Brushes.Red, 0, 0, width / 2, height / 2);
				g.FillRectangle(Brushes.Lime, width / 2, 0, width - width / 2, height / 2);
				g.FillRectangle(Brushes.Blue, 0, height / 2, width / 2, height - height / 2);
				g.FillRectangle(Brushes.Yellow, width / 2, height / 2, width - width / 2, height - height / 2);
			}
			return bm;
		}

		public static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "pftest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
