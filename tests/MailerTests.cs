/*
 * Tests the Mailer against a MAPI layer that writes each sent message as a msg-*.txt file in the
 * directory named by MAPI_OUTBOX, with its attachments in a matching .files directory. Batch
 * repeats the host's call order with no context: Start_Doit, one Doit per file, then End_Doit.
 * Other tests cover address entry, the mail editor, descriptions, action checks, serialization and
 * bug reports.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using DigitalPhotoUtilities;
using PhotoFramer;
using Win32Mapi;
using Xunit;

namespace Tests
{
	public class MailerTests
	{
		/// <summary>Points the MAPI stand-in at a new outbox.</summary>
		public static string NewOutbox()
		{
			string outbox = Ui.TempDir();
			// The variable is process-wide, so each test points it at its own new directory before
			// anything is sent.
			Environment.SetEnvironmentVariable("MAPI_OUTBOX", outbox);
			return outbox;
		}

		public static string[] Messages(string outbox)
		{
			return Directory.GetFiles(outbox, "msg-*.txt");
		}

		static Mailer NewMailer()
		{
			Mailer mailer = new Mailer();
			mailer.To.Add(new Mapi.EmailAddress("Ann", "ann@x.org"));
			mailer.Cc.Add(new Mapi.EmailAddress("Cy", "cy@z.org"));
			mailer.Subject = "Our trip";
			mailer.Body = "Two pictures.";
			return mailer;
		}

		static void Batch(Mailer mailer, SimpleAction action, string[] files, UtilityAttributes changed, bool cancel = false)
		{
			UtilityAttributes input, output;
			ArrayList list = new ArrayList(files);
			mailer.Start_Doit(null, action, out input, out output, ref list);
			// Cancelling after Start_Doit and before the first Doit is how
			// CancelledBatchSendsNothing stops the batch.
			if (cancel) action.CancelDoit();
			foreach (string file in files)
			{
				Image image = Image.FromFile(file);
				ArrayList parameters = new ArrayList();
				string destination = null;
				mailer.Doit(ref image, ref parameters, ref destination, file, null, action, changed);
			}
			mailer.End_Doit(null, action);
		}

		static string[] Pictures(int count)
		{
			string dir = Ui.TempDir();
			string[] files = new string[count];
			for (int i = 0; i < count; i++)
			{
				files[i] = Path.Combine(dir, "pic" + i + ".jpg");
				// Each picture is one pixel wider than the previous one.
				Ui.Picture(120 + i, 90).Save(files[i], ImageFormat.Jpeg);
			}
			return files;
		}

		[Fact]
		public void BatchMailsTransformedPicturesThroughTheStandIn()
		{
			string outbox = NewOutbox();
			Mailer mailer = NewMailer();
			Ui.Run(() => Batch(mailer, new SimpleAction(mailer), Pictures(2), UtilityAttributes.IsTransform));

			// The status counts the images and uses the plural for two here, while the next test
			// expects the singular for one.
			Assert.Equal("Emailed 2 images.", mailer.Status);
			string message = File.ReadAllText(Assert.Single(Messages(outbox)));
			Assert.Contains("To: Ann <ann@x.org>", message);
			Assert.Contains("Cc: Cy <cy@z.org>", message);
			Assert.Contains("Subject: Our trip", message);
			Assert.Contains("Two pictures.", message);
			// Attachments sit in a directory named after the message file with .files as its
			// extension. With IsTransform set, both attachments are JPEG.
			string[] attached = Directory.GetFiles(Path.ChangeExtension(Messages(outbox)[0], ".files"));
			Assert.Equal(2, attached.Length);
			foreach (string file in attached)
			{
				using (Image image = Image.FromFile(file)) Assert.Equal(ImageFormat.Jpeg.Guid, image.RawFormat.Guid);
			}
		}

		[Fact]
		public void UntransformedPictureIsSentAsTheSourceFile()
		{
			string outbox = NewOutbox();
			Mailer mailer = NewMailer();
			string[] files = Pictures(1);
			Ui.Run(() => Batch(mailer, new SimpleAction(mailer), files, UtilityAttributes.Nothing));

			Assert.Equal("Emailed 1 image.", mailer.Status);
			string copy = Path.Combine(Path.ChangeExtension(Messages(outbox)[0], ".files"), "pic0.jpg");
			// With no transform flag, the attachment is a byte-for-byte copy of the source file,
			// and the source stays in place.
			Assert.Equal(File.ReadAllBytes(files[0]), File.ReadAllBytes(copy));
			Assert.True(File.Exists(files[0]));
		}

		[Fact]
		public void FramerOutputFeedsMailerInAHostBatch()
		{
			string outbox = NewOutbox();
			Mailer mailer = NewMailer();
			Framer framer = new Framer();
			string file = Pictures(1)[0];
			Size framed = Size.Empty;
			Ui.Run(() =>
			{
				var action = new SimpleAction(mailer);
				UtilityAttributes input, output;
				ArrayList list = new ArrayList(new[] { file }), parameters = new ArrayList();
				mailer.Start_Doit(null, action, out input, out output, ref list);
				Image image = Image.FromFile(file);
				string destination = file;
				// The framer's returned flags reach the mailer as changed, so the attachment,
				// still named after the source file, has the framed size.
				UtilityAttributes changed = framer.Doit(ref image, ref parameters, ref destination, file, null, new SimpleAction(framer), UtilityAttributes.Nothing);
				framed = image.Size;
				mailer.Doit(ref image, ref parameters, ref destination, file, null, action, changed);
				mailer.End_Doit(null, action);
			});
			using (Image sent = Image.FromFile(Path.Combine(Path.ChangeExtension(Messages(outbox)[0], ".files"), "pic0.jpg")))
				Assert.Equal(framed, sent.Size);
		}

		[Fact]
		public void CancelledBatchSendsNothing()
		{
			string outbox = NewOutbox();
			Mailer mailer = NewMailer();
			Ui.Run(() => Batch(mailer, new SimpleAction(mailer), Pictures(1), UtilityAttributes.IsTransform, true));

			Assert.Equal("Email not sent.", mailer.Status);
			Assert.Empty(Messages(outbox));
		}

		[Fact]
		public void AddressEntrySplitsAtCommas()
		{
			AddressEntry entry = null;
			Ui.Run(() => { entry = new AddressEntry(); entry.ShowDialog(); }, f =>
			{
				((TextBox)Ui.Field(f, "addressBox")).Text = "a@x.org,, b@y.org, ";
				return Ui.Click(f, "OK");
			});
			// The text is split at commas and trimmed, and empty pieces are dropped, leaving two
			// entries. Each entry keeps the text as its name and gets an smtp: prefix on its
			// address.
			Assert.Equal(2, entry.Addresses.Count);
			Mapi.EmailAddress first = (Mapi.EmailAddress)entry.Addresses[0], second = (Mapi.EmailAddress)entry.Addresses[1];
			Assert.Equal(new[] { "a@x.org", "smtp:a@x.org", "b@y.org", "smtp:b@y.org" }, new[] { first.Name, first.Address, second.Name, second.Address });
		}

		[Fact]
		public void MailEditorShowsAndStoresSettings()
		{
			string outbox = NewOutbox();
			// The outbox's address book holds one entry, which ends up as the second To recipient
			// after the To button is clicked.
			File.WriteAllText(Path.Combine(outbox, "addressbook.txt"), "Bob Smith <bob@y.org>\n");
			Mailer mailer = NewMailer();
			mailer.ImageQuality = 80;
			string shownQuality = null, shownTo = null;
			Ui.Run(() => new MailEditor(mailer).ShowDialog(), f =>
			{
				shownQuality = ((TextBox)Ui.Field(f, "imageQualityBox")).Text;
				shownTo = (string)((ListBox)Ui.Field(f, "toBox")).Items[0];
				((Button)Ui.Field(f, "toAddressButton")).PerformClick();
				((RadioButton)Ui.Field(f, "setQualityButton")).Checked = true;
				((TextBox)Ui.Field(f, "imageQualityBox")).Text = "6";
				((TextBox)Ui.Field(f, "subjectBox")).Text = "New subject";
				return Ui.Click(f, "OK");
			});
			// The quality box shows the setting divided by ten, so 80 shows as 8. Entering 6 with
			// the set-quality option stores 60 and clears OriginalQuality.
			Assert.Equal("8", shownQuality);
			Assert.Equal("Ann", shownTo);
			Assert.Equal(60, mailer.ImageQuality);
			Assert.False(mailer.OriginalQuality);
			Assert.Equal("New subject", mailer.Subject);
			Assert.Equal("bob@y.org", ((Mapi.EmailAddress)mailer.To[1]).Address);

			Ui.Run(() => new MailEditor(mailer).ShowDialog(), f =>
			{
				((TextBox)Ui.Field(f, "imageQualityBox")).Text = "";
				return Ui.Click(f, "OK");
			});
			// An empty quality box leaves the stored 60 unchanged.
			Assert.Equal(60, mailer.ImageQuality);
		}

		[Fact]
		public void ActionCheckWantsMailerLast()
		{
			Mailer mailer = new Mailer();
			string description;
			// An action belonging to another utility gets a Warning that mentions the last
			// utility. The mailer's own action passes with a null description.
			Assert.Equal(UtilityStatus.Warning, mailer.ActionCheck(null, new SimpleAction(new Framer()), out description));
			Assert.Contains("last utility", description);
			Assert.Equal(UtilityStatus.OK, mailer.ActionCheck(null, new SimpleAction(mailer), out description));
			Assert.Null(description);
		}

		[Fact]
		public void DescriptionNamesRecipientsAndQuality()
		{
			Mailer mailer = NewMailer();
			mailer.To.Add(new Mapi.EmailAddress("Bob", "bob@y.org"));
			mailer.ImageQuality = 70;
			// The description joins the To names with commas, adds the Cc names after cc, and
			// gives the quality divided by ten (70 as 7). With OriginalQuality set, the quality
			// clause becomes the original-quality wording.
			Assert.Equal("Send image as an email attachment to Ann, Bob cc Cy at quality 7.", mailer.CurrentDescription);
			mailer.OriginalQuality = true;
			Assert.EndsWith("cc Cy at the original image quality.", mailer.CurrentDescription);
		}

		[Fact]
		public void SettingsSurviveSerialization()
		{
			Mailer mailer = NewMailer();
			mailer.ImageQuality = 50;
			mailer.OriginalQuality = true;
			var stream = new MemoryStream();
			new SoapFormatter().Serialize(stream, mailer);
			stream.Position = 0;
			Mailer back = (Mailer)new SoapFormatter().Deserialize(stream);
			// The subject, body, quality, original-quality flag and both recipient lists all
			// survive a SOAP round trip.
			Assert.Equal(new object[] { "Our trip", "Two pictures.", 50, true, "ann@x.org", "Cy" },
				new object[] { back.Subject, back.Body, back.ImageQuality, back.OriginalQuality, ((Mapi.EmailAddress)back.To[0]).Address, ((Mapi.EmailAddress)back.Cc[0]).Name });
		}

		[Fact]
		public void ReportBugMailsSupport()
		{
			string outbox = NewOutbox();
			Ui.Run(() => ((IBugReport)new Mailer()).ReportBug("stack trace here"), null, "Yes");
			// The bug report goes out as a single message to the support recipient, with a fixed
			// subject and the given text in the body.
			string message = File.ReadAllText(Assert.Single(Messages(outbox)));
			Assert.Contains("To: Photo Tools Support <support@phototools.example>", message);
			Assert.Contains("Subject: Digital Photo Utilities Bug Report!", message);
			Assert.Contains("stack trace here", message);
		}
	}
}
