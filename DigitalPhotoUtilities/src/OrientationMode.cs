using System;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Enum that represents the valid orientation modes.
	/// </summary>
	public enum OrientationMode{
		Unknown=0x00,
		/// <summary>
		/// Values 1 to 8 run without gaps; 0 and 255 are the fallbacks.
		/// </summary>
		TopLeft=0x01,
		TopRight=0x02,
		BottomRight=0x03,
		BottomLeft=0x04,
		LeftTop=0x05,
		RightTop=0x06,
		RightBottom=0x07,
		LeftBottom=0x08,
		Other=255
	};
}
