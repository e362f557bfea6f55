/*
 * Each value is a distinct power of two, so flags combine with |.
 */
namespace DigitalPhotoUtilities
{
	public enum UtilityAttributes {Nothing=0, File=1<<0, FileName=1<<1, Image=1<<2, MetaData=1<<3, Encoding=1<<4, IsIdempotent=1<<5, IsApplication=1<<6, IsFilter=1<<7, IsSource=1<<8, IsTransform=1<<9, IsConverter=1<<10};
}
