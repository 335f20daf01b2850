/*
 * Check severity; OK is 0 and the default, then Warning 1 and Error 2.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
	public enum LandaNexCheckResult
	{
		OK = 0,
		Warning,
		Error,
	}
}
