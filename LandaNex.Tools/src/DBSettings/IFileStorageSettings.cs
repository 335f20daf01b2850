/*
 * Read-write file storage settings: a location and a long size threshold.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DBSettings
{
	public interface IFileStorageSettings
	{
		string Location { get; set; }
		long FileSizeThreshold { get; set; }
	}
}
