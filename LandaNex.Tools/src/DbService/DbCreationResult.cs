/*
 * Outcome of database creation; DbNotCreated is pinned to 0, so default(DbCreationResult) is
 * DbNotCreated.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
	public enum DbCreationResult
	{
		DbNotCreated = 0,
		TablesJustCreated,
		TablesAlreadyExists
	}
}
