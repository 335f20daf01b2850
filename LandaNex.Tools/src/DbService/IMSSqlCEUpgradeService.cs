/*
 * Upgrades a non-null IDbService and reports the outcome as a bool.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
	public interface IMSSqlCEUpgradeService
	{
		bool Upgrade([NotNull] IDbService dbService);
	}
}
