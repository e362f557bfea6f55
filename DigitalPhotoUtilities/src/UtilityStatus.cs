/*
 * Result levels returned by ActionCheck, valued 0, 1 and 2 in order.
 */
namespace DigitalPhotoUtilities
{
	public enum UtilityStatus {OK, Warning, Error};
}
