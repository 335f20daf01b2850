/*
 * Tests whether a non-null database name belongs to a system database.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
	public interface IMSSqlDBDetector
	{
		bool IsSystemDB([NotNull] string name);
	}
}
