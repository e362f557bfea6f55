using System;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Enum that represents the valid fileSource modes
	/// </summary>
	public enum FileSourceMode{
		Undefined=0,
		/// <summary>
		/// Only code 3 has a name; other source codes have no member.
		/// </summary>
		DSC=0x00000003
	};
}
