/*
 * Supplies the database name as a string marked never null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
	public interface IMSSqlDatabaseNameProvider
	{
		[NotNull]
		string Get();
	}
}
