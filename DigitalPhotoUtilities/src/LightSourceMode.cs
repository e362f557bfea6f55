using System;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Enum that represents the valid lighting modes.
	/// </summary>
	public enum LightSourceMode {
		Unknown=0x00,
		Daylight=0x01,
		Fluorescent=0x02,
		Tungsten=0x03,
		/// <summary>
		/// Codes 4 to 16 have no member and can't be named here.
		/// </summary>
		StandardLightA=17,
		StandardLightB=18,
		StandardLightC=19,
		D55=20,
		D65=21,
		D75=22,
		Other=255
	};
}
