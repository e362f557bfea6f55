using System;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Enum that represents the valid Flashpix versions
	/// </summary>
	public enum FlashPixVersionMode {
		VersionUnknown=0x0000,
		/// <summary>
		/// v0100 is ordinal 1, not the version number its name carries.
		/// </summary>
		v0100=0x0001
	};
}
