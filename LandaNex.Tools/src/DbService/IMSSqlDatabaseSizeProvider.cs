/*
 * Reports the database size as an int count of megabytes.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
	public interface IMSSqlDatabaseSizeProvider
	{
		int GetInMBs();
	}
}
