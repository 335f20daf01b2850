/*
 * Contract that turns a non-null DbSetting into a non-null DbSettingInformation.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Converters
{
	public interface IDbSettingInformationConverter
	{
		[NotNull]
		DbSettingInformation ConvertFrom([NotNull] DbSetting dbSetting);
	}
}
