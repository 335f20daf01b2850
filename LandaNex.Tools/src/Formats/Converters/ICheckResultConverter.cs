using TelnoVik.Formats.ProviderProtocol;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
	/// <summary>
	/// Maps a provider protocol check result onto the LandaNex result values.
	/// </summary>
	public interface ICheckResultConverter
	{
		LandaNexCheckResult ToLandaNexCheckResult(CheckResult checkResult);
	}
}
