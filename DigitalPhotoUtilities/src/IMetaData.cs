/*
 * Base for every metadata interface here: replaces key phrases within a text.
 */
namespace DigitalPhotoUtilities
{
	public interface IMetaData
	{
		string ReplaceKeyPhrase(string text);
	}
}
