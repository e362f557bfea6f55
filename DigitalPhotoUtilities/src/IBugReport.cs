/*
 * Declares a single hook that takes a bug description as a string.
 */
namespace DigitalPhotoUtilities
{
	public interface IBugReport
	{
		void ReportBug(string details);
	}
}
