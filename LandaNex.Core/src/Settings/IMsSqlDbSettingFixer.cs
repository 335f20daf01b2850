/*
 * Adjusts a non-null MS SQL setting in place and returns nothing.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public interface IMsSqlDbSettingFixer
    {
        void Fix([NotNull] MsSqlDbSetting setting);
    }
}
