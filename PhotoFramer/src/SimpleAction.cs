/*
 * Wraps one IDigitalPhotoUtility as a serializable IDigitalPhotoAction, with the action's utility
 * list, description and editing all going to that utility. Simple_Doit runs the utility on an
 * image with no parent form, as previews do. Real_Doit drives the utility's Start_Doit, Doit and
 * End_Doit sequence using the main form's source file and honours cancellation. Save and Load
 * write and read the whole action as SOAP, utility included.
 */
namespace PhotoFramer
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.IO;
	using System.Runtime.Serialization.Formatters;
	using System.Runtime.Serialization.Formatters.Soap;
	using System.Windows.Forms;
	using DigitalPhotoUtilities;

	/// <summary>
	/// An action holding one utility. The style list keeps one of these for each style.
	/// </summary>
	[Serializable]
	public class SimpleAction : IDigitalPhotoAction
	{
		private IDigitalPhotoUtility utility;
		/// <summary>
		/// Excluded from serialization, so a loaded action starts with cancelled false; Real_Doit
		/// also resets it before each run.
		/// </summary>
		[NonSerialized]
		private bool cancelled = false;

		public SimpleAction(IDigitalPhotoUtility utility)
		{
			this.utility = utility;
		}

		public bool DoitCancelled
		{
			get { return cancelled; }
		}

		public void CancelDoit()
		{
			cancelled = true;
		}

		public ArrayList GetUtilities()
		{
			// A new list on each call, holding exactly this one utility.
			ArrayList utilities = new ArrayList();
			utilities.Add(utility);
			return utilities;
		}

		public IFileMetaData GetCurrentFileMetaData()
		{
			// The action tracks no file, so it has no metadata to return.
			return null;
		}

		public bool Edit()
		{
			return utility.Edit(PhotoFramer.Instance, this);
		}

		public string Description
		{
			get { return utility.CurrentDescription; }
		}

		public void preview(IDigitalPhotoUtility utility)
		{
			// With no main form or no current image, a blank white 320 x 240 bitmap is used so the
			// preview can still show the utility's effect.
			Image image = PhotoFramer.Instance == null ? null : PhotoFramer.CurrentImage;
			if (image == null)
			{
				image = new Bitmap(320, 240);
				Graphics.FromImage(image).Clear(Color.White);
			}
			view(Simple_Doit(image, utility));
		}

		public void view(Image image)
		{
			Preview preview = new Preview(image);
			preview.ShowDialog();
		}

		/// <summary>
		/// Runs the utility on one image with no parent, so no dialog opens.
		/// </summary>
		public Image Simple_Doit(Image image, IDigitalPhotoUtility utility)
		{
			ArrayList encoderParameters = new ArrayList();
			string destinationFile = null;
			// The image goes in by ref, so Doit may replace it, and the possibly new image is what
			// is returned.
			utility.Doit(ref image, ref encoderParameters, ref destinationFile, null, null, this, UtilityAttributes.Nothing);
			return image;
		}

		/// <summary>
		/// Runs a whole batch of one image, with dialogs on parent; the image is marked as transformed.
		/// </summary>
		public Image Real_Doit(Image image, IDigitalPhotoUtility utility, Form parent)
		{
			UtilityAttributes input, output;
			string sourceFile = PhotoFramer.Instance == null ? null : PhotoFramer.Instance.SourceFile;
			ArrayList fileList = new ArrayList();
			if (sourceFile != null) fileList.Add(sourceFile);

			// Reset so that a cancel from an earlier run does not skip this one; CancelDoit,
			// reachable through the this passed to the utility, can set it during Start_Doit.
			cancelled = false;
			utility.Start_Doit(parent, this, out input, out output, ref fileList);
			if (!cancelled)
			{
				ArrayList encoderParameters = new ArrayList();
				string destinationFile = sourceFile;
				utility.Doit(ref image, ref encoderParameters, ref destinationFile, sourceFile, parent, this, UtilityAttributes.Image | UtilityAttributes.IsTransform);
			}
			// End_Doit is called whether or not Doit ran.
			utility.End_Doit(parent, this);
			return image;
		}

		public IDigitalPhotoAction Load(string fileString)
		{
			// The stream is closed in finally even when deserializing fails; the cast throws if
			// the file holds an object that is not an action.
			Stream inputStream = File.OpenRead(fileString);
			try
			{
				return (IDigitalPhotoAction)newFormatter().Deserialize(inputStream);
			}
			finally
			{
				inputStream.Close();
			}
		}

		public void Save(string fileString)
		{
			Stream outputStream = File.Create(fileString);
			try
			{
				newFormatter().Serialize(outputStream, this);
			}
			finally
			{
				outputStream.Close();
			}
		}

		/// <summary>
		/// Save and Load share this setup, so both use the Simple assembly style, which records
		/// assembly names without full version details.
		/// </summary>
		private static SoapFormatter newFormatter()
		{
			SoapFormatter soapMaster = new SoapFormatter();
			soapMaster.AssemblyFormat = FormatterAssemblyStyle.Simple;
			return soapMaster;
		}
	}
}
