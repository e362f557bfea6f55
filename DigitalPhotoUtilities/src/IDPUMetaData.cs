/*
 * Read-only user and program identity strings, on top of IMetaData's key-phrase replacement.
 */
using System;

namespace DigitalPhotoUtilities
{
	public interface IDPUMetaData: IMetaData
	{
		string UserName{get;}
		string UserEmail{get;}
		string Version { get;}
		string URL {get;}
	}
}
