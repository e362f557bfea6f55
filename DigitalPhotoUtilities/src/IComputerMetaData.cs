/*
 * Exposes read-only computer, user folder, user and date/time strings as metadata.
 */
namespace DigitalPhotoUtilities
{
	public interface IComputerMetaData: IMetaData
	{
		string ComputerName {get;}
		string MyDocuments {get;}
		string MyPictures {get;}
		string UserID {get;}
		
		string Date{get;}
		string Time{get;}
	}
}
