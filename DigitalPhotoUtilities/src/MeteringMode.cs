using System;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Enum that represents the valid metering modes
	/// </summary>

	public enum MeteringMode {
		Unknown=0x00,
		Average=0x01,
		CenterWeightedAverage=0x02,
		Spot=0x03,
		MultiSpot=0x04,
		Pattern=0x05,
		Partial=0x06,
		/// <summary>
		/// Codes 7 to 254 have no member; Other is 255.
		/// </summary>
		Other=255
	};

}
