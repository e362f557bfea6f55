using System;
using System.Drawing;

namespace DigitalPhotoUtilities
{
	public interface IImageMetaData : IMetaData
	{
		// Methods for working with the tag methods...
		object GetValue(ImageMetaDataTag tag);
		string GetStringValue(ImageMetaDataTag tag);
		/// <summary>
		/// The value is typed object, so its type must match what GetDataType reports for the tag.
		/// </summary>
		void SetValue(ImageMetaDataTag tag, object value);

		MetaDataType GetDataType(ImageMetaDataTag tag);
		/// <summary>
		/// Pairs with MetaDataType.Enum to tell which enum a tag's value belongs to.
		/// </summary>
		Type GetEnumType(ImageMetaDataTag tag);
		/// <summary>
		/// Read-only properties below, such as camera details, map to tags that CanEdit reports on.
		/// </summary>
		bool CanEdit(ImageMetaDataTag tag);
		string GetName(ImageMetaDataTag tag);
		string GetComment(ImageMetaDataTag tag);
		
		//
		//	Controlled Read Only Properties
		//

		Image Image { get;}

		//
		//	Writable general properties.
		//	
		string Title {get;set;}
		string Comment {get;set;} 
		DateTime OriginalDate{get;set;}
		DateTime DigitizedDate{get;set;}
		DateTime ModifiedDate{get;set;}

		string Artist{get;set;}		// copyright artist
		string CopyrightHolder {get;set;}

		//	Read only basic digital Camera properties
		//
		string EquipmentManufacturer {get;}
		string EquipmentModel {get;}

		ExposureProgramMode ExposureProgram {get;}

		MeteringMode MeterMode {get;}
		
		//
		// Writable orientation property
		//

		OrientationMode Orientation {get;set;}

		//	Guidelines says must be floating point, but it still may be shown as a fraction.
	
		// Exposure Time
		Fraction ExposureTime {get;} 

		// Aperture (Opening) of the Image specified in APEX (Additiive System of Exposure
		float Aperture {get;}

		// Focal Length of the Image.  
		float FocalLength {get;}

		// Flash didn't fire, fired, returned...
		FlashMode Flash {get;}

		// Gets the expposure bias, if present.
		float ExposureBias {get;}



		// OR Sensative Sensitivity Rate.
		int ISO {get;}

		//	SubjectDistance unit = METERS.
		float SubjectDistance {get;}

		LightSourceMode LightSource {get;}
		float MaxAperture {get;}

		ExifVersionMode ExifVersion {get;set;}
		FlashPixVersionMode FlashPixVersion {get;set;}
		FileSourceMode FileSource {get;set;}
		ColorSpaceMode ColorSpace {get;set;}

		
		//	Resolution units, is inches or centimeters, all other units can be derived. 
		ResolutionUnitsMode ResolutionUnits {get;set;}



		//
		//	Non Standard Read-Only properties added to make simple scalar read-only
		//	attributes available.
		//
		int Width{get;}
		/// <summary>
		/// Width and Height are plain scalars with no setter; changing them means changing the
		/// image.
		/// </summary>
		int Height{get;}


		//
		// Output a CSV text string from all the images exif data available.
		//
		string CsvExifInfo(); // Exif Tags, not Process data.

	}
}
