/*
 * Supported database backends with fixed values; Firebird is 0 and so the default.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
	public enum ServerTypes
	{
		Firebird = 0,
		MSSql = 1,
		MSSqlCE = 2
	}
}
