/*
 * Parses a non-null period string into a non-null SfrPeriod.
 */
using JetBrains.Annotations;

using TelnoVik.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
	public interface ISfrPeriodParser
	{
		[NotNull]
		SfrPeriod DeserializeFrom([NotNull] string periodValue);
	}
}
