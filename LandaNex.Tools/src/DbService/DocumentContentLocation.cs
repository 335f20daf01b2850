/*
 * Where document content is kept; the explicit values make Blob the default and keep each number
 * fixed if members are reordered.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
	public enum DocumentContentLocation
	{
		Blob = 0,
		FileSystem = 1,
		SqlFileStream = 2,
	}
}
