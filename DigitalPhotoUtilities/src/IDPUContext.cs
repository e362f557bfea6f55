/*
 * Collects what a host hands to each utility: image, computer and program metadata, text parsing
 * helpers, key-phrase substitution, and the main window.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DigitalPhotoUtilities
{
	public interface IDPUContext
	{
		IImageMetaData GetImageMetaData(Image image);
		IComputerMetaData GetComputerMetaData();
		IDPUMetaData GetDPUMetaData();

		int FindMatchingBrace(string s, int start);
		string ExtractKeyword(string keyPhrase);
		/// <summary>
		/// The three overloads differ only in how much image and file context they supply for
		/// substitution.
		/// </summary>
		string ReplaceKeyPhrases(string text, Image image, IFileMetaData fileMetaData);
		string ReplaceKeyPhrases(string text, Image image);
		string ReplaceKeyPhrases(string text);

		Form MainWindow {get;}
	}

}
