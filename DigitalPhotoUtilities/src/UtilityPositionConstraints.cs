/*
 * Limits on where a utility may sit, numbered 0 to 3 in declared order.
 */
namespace DigitalPhotoUtilities
{
	public enum UtilityPositionConstraints {None, Preprocessor, PostProcessor, AnyPositionButNotFirst};
}
