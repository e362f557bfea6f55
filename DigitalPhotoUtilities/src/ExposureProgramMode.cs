using System;

namespace DigitalPhotoUtilities
{
	/// <summary>
	/// Enum that represents the valid modes for ExposureProgram
	/// </summary>
	public enum ExposureProgramMode {
		/// <summary>
		/// Values come from declaration order, 0 to 8; reordering renumbers them.
		/// </summary>
		NotDefined,
		Manual,
		Normal,
		AperturePriority,
		ShutterPriority,
		CreativeProgram,
		ActionProgram,
		PortraitMode,
		LandscapeMode
	};
}
