using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.CodeDom.Compiler;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using Win32Mapi;
using DigitalPhotoUtilities;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Mailer uses simple MAPI to send an image via email.
	/// </summary>
	[Serializable()]
	public class Mailer :
		IDigitalPhotoUtility,
		IBugReport,
		ISerializable
	{
		/// <summary>
		/// Delegate for the bug report to invoke it in the winforms app.
		/// </summary>
		private delegate DialogResult showDelegate();

		/// <summary>
		/// Many DPUs need to invoke other DPUs.
		/// </summary>
		[NonSerialized]
		public static IDPUContext DPUContext = null;

		[NonSerialized]
		private Image result = null;
		[NonSerialized]
		private ArrayList encoders = null;
		[NonSerialized]
		public Mapi MapiObj = null;
		[NonSerialized]
		public TempFileCollection tempFiles = null;
		private string tempDir;
		public ArrayList To;
		public ArrayList Cc;
        [NonSerialized]
        bool deleteAfterSend;

		[NonSerialized]
		private string status = "";

		public string Subject = "Pictures for you!";
		public string Body = "Enjoy the attached picture(s).\r\nI sent this using Digital Photo Utilities (http://www.phototools.example/DPU)";
		public bool OriginalQuality = false;
		public int ImageQuality = 80;
		public bool ZipFiles = false;

		// don't want this serialized - has to be set when the utility is loaded.
		[NonSerialized]
		private bool active = true;

		public Mailer() : base()
		{
			To = new ArrayList();
			Cc = new ArrayList();
			initializePlugin();
		}

		public Mailer(SerializationInfo info, StreamingContext context) : base()
		{
			status = "";
			Subject = "Pictures for you!";
			Body = "Enjoy the attached picture(s).\r\nI sent this using Digital Photo Utilities (http://www.phototools.example/DPU)";
			OriginalQuality = false;
			ImageQuality = 80;
			ZipFiles = false;
            active = true;
			initializePlugin();

			try
			{
				tempDir = (string)info.GetValue("tempDir", typeof(string));
				To = (ArrayList)info.GetValue("To", typeof(ArrayList));
				Cc = (ArrayList)info.GetValue("Cc", typeof(ArrayList));
				Subject = (string)info.GetValue("Subject", typeof(string));
				Body = (string)info.GetValue("Body", typeof(string));
				OriginalQuality = (bool)info.GetValue("OriginalQuality", typeof(bool));
				ImageQuality = (int)info.GetValue("ImageQuality", typeof(int));
			}
			catch (SerializationException)
			{
			}
		}

		public void GetObjectData(SerializationInfo info,
			StreamingContext context)
		{
			info.AddValue("tempDir", tempDir);
			info.AddValue("To", To);
			info.AddValue("Cc", Cc);
			info.AddValue("Subject", Subject);
			info.AddValue("Body", Body);
			info.AddValue("OriginalQuality", OriginalQuality);
			info.AddValue("ImageQuality", ImageQuality);
		}

		public void ReportBug(string details)
		{
			DialogResult result = MessageBox.Show("Would you like to try to send an email bug report?", "A Serious Error Has Occured", MessageBoxButtons.YesNo);

			if (result != DialogResult.Yes)
			{
				MessageBox.Show("This error may be unrecoverable.", "The Program May Now Exit");
				return;
			}

			if (MapiObj == null)
			{
				initializePlugin();
			}

			Subject = "Digital Photo Utilities Bug Report!";
			Body = string.Format("How did this problem occur (Please briefly describe below)? \r\n \r\n \r\n \r\n-------------------------------------------------------------\r\nBug technical information(please do not edit):\r\n{0}", details);

			if (!MapiObj.Logon(IntPtr.Zero))
			{
				Trace.WriteLine("--------------------------Bug Report-----------------------");
				Trace.Write(Body);
				Trace.Flush();
				MessageBox.Show("Problem logging into the default MAPI email client.  Please email the file " + 
					AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "session_log.txt to support@phototools.example",
					"Email client configuration problem");
				return;
			}

			MapiObj.AddRecip("Photo Tools Support", "support@phototools.example", false);
			if (!MapiObj.Send(Subject, Body))
			{
				MessageBox.Show("Your email was NOT sent - " + MapiObj.Error(), "MAPISendMail failed!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			MessageBox.Show("Thank you for reporting this problem.  We appreciate your help in making this a better product.",
				"The Program May Now Exit If This Was A Serious Error");
		}

		private void initializePlugin()
		{
			// this will be set to true if our plugin and the host app have the same key.
			Assembly caller = Assembly.GetCallingAssembly();
			AssemblyName callerName = caller.GetName();
			Assembly entry = Assembly.GetEntryAssembly();
			AssemblyName entryName = entry.GetName();
			byte[] callerKey = callerName.GetPublicKey();
			byte[] entryKey = entryName.GetPublicKey();

			MapiObj = new Mapi();

			if (callerKey.Length != entryKey.Length)
			{
				return;
			}

			for (int i = 0; i < Math.Max(callerKey.Length, entryKey.Length); i++)
			{
				if (callerKey[i] != entryKey[i])
				{
					return;
				}
			}

			active = true;
		}

		/// <summary>
		/// Zips an array of files.  For now this does nothing.
		/// </summary>
		private static void zipFiles(TempFileCollection filenames, string destFile)
		{
		}

		/// <summary>
		/// The DPU needs this because many DPUs need to invoke other DPUs.
		/// </summary>
		public void InitializeContext(IDPUContext context)
		{
			DPUContext = context;	
		}

		public void Start_Doit(Form parent, IDigitalPhotoAction action, out UtilityAttributes input, out UtilityAttributes output, ref ArrayList fileList)
		{
			input = UtilityAttributes.IsApplication | UtilityAttributes.IsFilter | UtilityAttributes.IsSource;
			output = UtilityAttributes.Nothing;

			if (!active)
			{
				return;
			}

			status = "";

			if (MapiObj == null)
			{
				initializePlugin();
			}

			if (!MapiObj.Logon(IntPtr.Zero))
			{
				Trace.WriteLine("Mailer: Problem logging into MapiObj on Start_Doit");
				MessageBox.Show("Problem logging into the default MAPI email client.", "Email client configuration problem");
				action.CancelDoit();
			}

			tempDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// A folder of its own; BasePath would also make and list an empty .tmp file, which
			// would then be mailed and counted as a picture.
			tempFiles = new TempFileCollection(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
			if (!Directory.Exists(tempFiles.TempDir))
			{
				Directory.CreateDirectory(tempFiles.TempDir);
			}
			Trace.WriteLine(string.Format("Mailer: created temp dir {0}, MapiObj {1}", tempFiles.TempDir, MapiObj)); 
		}

		public UtilityAttributes Doit(ref Image image, ref ArrayList encoderParameters, ref string destinationFile, string sourceFile, Form parent, IDigitalPhotoAction action, UtilityAttributes changed)
		{
			result = image;
			encoders = encoderParameters;

            deleteAfterSend = (changed & (UtilityAttributes.IsTransform | UtilityAttributes.IsFilter | UtilityAttributes.IsSource | UtilityAttributes.IsConverter)) != 0;

			if (!active)
			{
				return UtilityAttributes.Nothing;
			}

			string imageFilename;
			if (deleteAfterSend) 
			{
				imageFilename = Path.Combine(tempFiles.TempDir, Path.GetFileNameWithoutExtension(sourceFile) + ".jpg");
				if (File.Exists(imageFilename))
				{
					imageFilename = Path.Combine(tempFiles.TempDir, Path.GetFileNameWithoutExtension(sourceFile) + DateTime.Now.Millisecond + ".jpg");
				}

				ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();
				if (!OriginalQuality)
				{
					encoderParameters.Add(new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, ImageQuality));
				}

				if (encoderParameters.Count > 0)
				{
					int i=0;
					EncoderParameters parameters=new EncoderParameters(encoderParameters.Count);
					foreach (EncoderParameter param in encoderParameters)
					{
						parameters.Param[i++] = param;
					}

					result.Save(imageFilename, codecs[1], parameters);
				}
				else
				{
					result.Save(imageFilename);
				}
			}
			else
			{
				imageFilename = sourceFile;
			}

			tempFiles.AddFile(imageFilename, !deleteAfterSend);
			

			destinationFile = imageFilename;
			Trace.WriteLine(string.Format("Mailer: image saved to {0}", Path.GetFileName(imageFilename)));
			return UtilityAttributes.Nothing;
		}

		public void End_Doit(Form parent, IDigitalPhotoAction action)
		{
			if (!active)
			{
				return;
			}

			bool sent = true;

			if (ZipFiles)
			{
				string zipFile = Path.Combine(tempFiles.TempDir, "pictures.zip");
				zipFiles(tempFiles, zipFile);
				MapiObj.Attach(zipFile);
				Trace.WriteLine("Mailer: added zip file");
			}
			else
			{
				foreach (string fname in tempFiles)
				{
					MapiObj.Attach(fname);
				}
			}

			foreach (Mapi.EmailAddress addy in To)
			{
				MapiObj.AddRecip(addy.Name, addy.Address, false);
			}
            
			foreach (Mapi.EmailAddress addy in Cc)
			{
				MapiObj.AddRecip(addy.Name, addy.Address, true);
			}
            
            if (!action.DoitCancelled)
			{
				if (!MapiObj.Send(Subject, Body))
				{
					sent = false;
					MessageBox.Show("Your email was NOT sent - " + MapiObj.Error(), "MAPISendMail failed!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			else
			{
				sent = false;
			}
			

			MapiObj.Reset();
			{
				string zipFile;
				if (ZipFiles)
				{
					zipFile = Path.Combine(tempFiles.TempDir, "pictures.zip");
					File.Delete(zipFile);
				}

				if (sent)
				{
					status = "Emailed " + tempFiles.Count + " image" + (tempFiles.Count == 1 ? "." : "s.");
				}
				else
				{
					status = "Email not sent.";
				}
                
                // Any image of the batch may have left a copy here; Delete keeps the source files.
                if (Directory.Exists(tempFiles.TempDir)) 
                {
                    tempFiles.Delete();
                    Directory.Delete(tempFiles.TempDir);
                }
			}
		}

		public bool Edit(Form parent, IDigitalPhotoAction action)
		{
			if (!active)
			{
				return false;
			}

			if (MapiObj == null)
			{
				initializePlugin();
			}

			MailEditor editor = new MailEditor(this);

			if (DPUContext.MainWindow.InvokeRequired)
			{
				DPUContext.MainWindow.Invoke(new showDelegate(editor.ShowDialog));
			}
			else
			{
				editor.ShowDialog(parent);
			}

			return true;
		}

		// properties

		public Image Image
		{
			get { return result; }
		}

		public string DefaultName
		{
			get { return "Mailer"; }
		}

		public string CurrentDescription
		{
			get 
			{
				string description = "Send image as an email attachment";
				if (To.Count > 0)
				{
					description = description + " to ";
					foreach (Mapi.EmailAddress addy in To)
					{
						description += addy.Name + ", ";
					}
					description = description.Substring(0, description.Length - 2);
				}
				
				if (Cc.Count > 0)
				{
					description = description + " cc ";
					foreach (Mapi.EmailAddress addy in Cc)
					{
						description += addy.Name + ", ";
					}
					description = description.Substring(0, description.Length - 2);
				}

				if (OriginalQuality)
				{
					description = description + " at the original image quality";
				} 
				else
				{
					description = description + " at quality " + (ImageQuality / 10);
				}
				description += ".";
				return description;
			}
		}

		public string DefaultDescription
		{
			get 
			{
				return "Send the image as an attachment to an email";
			}
		}

		public ArrayList EncoderParameters
		{
			get {return encoders;}
		}

		public Image Icon
		{
			get { return new Bitmap(this.GetType(), "MailerIcon.bmp"); }
		}

		public string Status
		{
			get { return status; }
		}

		public UtilityStatus ActionCheck(Form parent, IDigitalPhotoAction action, out string description)
		{
			description = null;
			ArrayList utils = action.GetUtilities();

			if (utils[utils.Count - 1] != this)
			{
				description = "Mailer must be the last utility in an action otherwise the action will not work properly";
				return UtilityStatus.Warning;
			}
			return UtilityStatus.OK;
		}

		public UtilityPositionConstraints PositionConstraints
		{
			get { return UtilityPositionConstraints.AnyPositionButNotFirst; }
		}
	}
}
