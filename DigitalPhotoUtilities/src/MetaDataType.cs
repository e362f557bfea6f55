/*
 * Names each image field that IImageMetaData reads or writes by tag, and the value kinds
 * GetDataType can report for a tag.
 */
using System;

namespace DigitalPhotoUtilities
{
	public enum ImageMetaDataTag {
		Title,
		Comment,
		OriginalDate,
		DigitizedDate,
		ModifiedDate,
		Artist,
		CopyrightHolder,
		EquipmentManufacturer,
		EquipmentModel,
		Orientation,
		ExposureProgram,
		MeterMode,
		ExposureTime,
		Aperture,
		Flash,
		FocalLength,
		ExposureBias,
		ISO,
		SubjectDistance,
		LightSource,
		MaxAperture,
		ExifVersion,
		FlashPixVersion,
		FileSource,
		ColorSpace,
		ResolutionUnits,
		Width,
		Height,
		/// <summary>
		/// Unknown comes after every named field.
		/// </summary>
		Unknown
	};
	
	/// <summary>
	/// Indicates the type of meta-data
	/// </summary>
	public enum MetaDataType{
		Unknown,
		String,
		Integer,
		Float,
		Fraction,
		DateTime,
		/// <summary>
		/// For Enum-typed tags, GetEnumType supplies the matching enum Type.
		/// </summary>
		Enum
	};
}
