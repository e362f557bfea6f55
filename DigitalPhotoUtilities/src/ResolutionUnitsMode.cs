using System;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Enum that represents the resolution modes
	/// </summary>
	public enum ResolutionUnitsMode {
		Undefined=0x0000,
		/// <summary>
		/// There is no value 1; Inches starts at 2.
		/// </summary>
		Inches=0x0002,
		Centimeters=0x0003
	};
}
