/*
 * Contract that builds a non-null MsSqlDbSetting for any given ServerTypes value.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DBSettings.Factories
{
	public interface IDbSettingFactory
	{
		[NotNull]
		MsSqlDbSetting CreateMsSqlDbSettingFor(ServerTypes serverType);
	}
}
