/*
 * Checks the current OS against an OSVersions value, either exactly or as a minimum.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.OS
{
	public interface IOSVersionDetector
	{
		bool Is([NotNull] OSVersions version);

		bool CurrentNotLessThan([NotNull] OSVersions version);
	}
}
