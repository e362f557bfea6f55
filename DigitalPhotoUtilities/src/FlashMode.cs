using System;

namespace DigitalPhotoUtilities {

	/// <summary>
	/// Enum that represents the valid modes for Flash meta-data.
	/// </summary>
	public enum FlashMode {
		DidNotFire=0x00,
		Fired=0x01,
		NoStrobeReturn=0x05,
		StrobeReturn=0x07,
		FlashDidNotFireAutoMode=0x18,
		/// <summary>
		/// FiredAutoMode is FlashDidNotFireAutoMode with the fired bit set: 0x18 | 0x01 = 0x19.
		/// </summary>
		FiredAutoMode=0x19,
		Unknown=0xff
	};
}
