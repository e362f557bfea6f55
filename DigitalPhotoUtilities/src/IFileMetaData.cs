/*
 * File name parts and settable creation and modification dates, exposed as metadata.
 */
using System;

using System.Windows.Forms;

namespace DigitalPhotoUtilities
{
	public interface IFileMetaData: IMetaData
	{
		DateTime CreationDate {get; set;}
		DateTime ModificationDate{get; set;}

		string FileName {get;}
		string FileExtension {get;}
		string FilePath {get;}
	}
}
