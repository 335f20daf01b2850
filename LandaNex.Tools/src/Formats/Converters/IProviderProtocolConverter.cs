/*
 * Converts a non-null ProviderProtocol from the formats library into a non-null
 * LandaNexProviderProtocol.
 */
using TelnoVik.Formats.ProviderProtocol;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
	public interface IProviderProtocolConverter
	{
		[NotNull]
		LandaNexProviderProtocol ToLandaNexProviderProtocol([NotNull] ProviderProtocol providerProtocol);
	}
}
