/*
 * Read-write backup settings: a location string and a flag for RSBase files.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DBSettings
{
	public interface IBackupSetting
	{
		string BackupsLocation { get; set; }
		bool BackupRSBaseFiles { get; set; }
	}
}
