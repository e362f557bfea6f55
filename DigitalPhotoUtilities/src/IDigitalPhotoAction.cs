using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Xml.Serialization;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// The interface to wrap up an encode action that a uses sets up to
	/// process thier files.  This can contain one or several utilities.
	/// </summary>
	public interface IDigitalPhotoAction	{
		bool DoitCancelled{get;}

		/// <summary>
		/// The list is untyped, so callers must cast each element they take out.
		/// </summary>
		ArrayList GetUtilities();
		IFileMetaData GetCurrentFileMetaData();


		/// <summary>
		/// Must open a dialog allowing the user to set up the Action
		/// </summary>
		/// <returns>true if the user "apply"s to dialog, false if canceled.</returns>
		bool Edit();

		/// <summary>
		/// Must retun a string that describes the action to the user.
		/// </summary>
		/// <returns>The description string.</returns>
		string Description{get;}

		void preview(IDigitalPhotoUtility utility);
		void view(Image image);
		void CancelDoit();

		// Simple means not batch (Load does all files in the list). 
		// useful for custom applications that embed a digital photo utility to
		// only process one file at a time.
		Image Simple_Doit(Image image, IDigitalPhotoUtility utility);

		// Serializing for saving the action
		IDigitalPhotoAction Load(string fileString);
		void Save(string fileString);
	}

}
