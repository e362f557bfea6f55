using System;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Enum that represents the valid colorspace modes
	/// </summary>
	public enum ColorSpaceMode {
		Undefined=0,
		/// <summary>
		/// Values are explicit; 0 is kept for no defined colour space.
		/// </summary>
		sRGB=1
	};
}
