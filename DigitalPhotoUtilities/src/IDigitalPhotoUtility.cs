/*
 * Host-side contract for one processing step. The host passes in a context through
 * InitializeContext and can open settings through Edit. Start_Doit gets the file list by ref and
 * reports input and output attributes. Doit handles one image, and End_Doit closes the run.
 */
using System.Drawing;
using System.Collections;
using System.Windows.Forms;


namespace DigitalPhotoUtilities
{
	/// <summary>
	/// the interface for a digital photo utility from the "host's" perspective.
	/// </summary>
	public interface IDigitalPhotoUtility
	{
		void InitializeContext(IDPUContext context);

		bool Edit(Form parent, IDigitalPhotoAction action);
		void Start_Doit(Form parent, IDigitalPhotoAction action, out UtilityAttributes input, out UtilityAttributes output, ref ArrayList fileList);
		/// <summary>
		/// The image, encoder list and destination path are by ref so a step can replace them. The
		/// changed flags and the returned value are UtilityAttributes bit sets.
		/// </summary>
		UtilityAttributes Doit(ref Image image, ref ArrayList encoderParameters, ref string destinationFile, string sourceFile, Form parent, IDigitalPhotoAction action, UtilityAttributes changed);
		void End_Doit(Form parent, IDigitalPhotoAction action);
		
		//	===============================
		//	Read Only Properties...
		//	===============================
		ArrayList EncoderParameters{get;}
		/// <summary>
		/// Returns a UtilityStatus level and hands back text through description.
		/// </summary>
		UtilityStatus ActionCheck(Form parent, IDigitalPhotoAction action, out string description);
		UtilityPositionConstraints PositionConstraints {get;} // 0=None, 1=Preprocessor, 2=PostProcessor
		string Status{get;}

		//	Naming and Identification...		
		string DefaultName{get;}
		string DefaultDescription{get;}
		string CurrentDescription{get;}
		Image Icon{get;}
		
	}

}
