using System;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Enum that represents the valid exif version modes
	/// </summary>
	public enum ExifVersionMode {
		/// <summary>
		/// Members are ordinals 1 to 3, not the version digits their names carry.
		/// </summary>
		VersionUnknown=0x0000,
		v0200=0x0001,
		v0210=0x0002,
		v0220=0x0003
	};
}
