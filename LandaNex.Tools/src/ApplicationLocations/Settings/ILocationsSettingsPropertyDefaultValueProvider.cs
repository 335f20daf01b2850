/*
 * Supplies the fallback data directory path that LocationsSettingsFixer puts back when the stored
 * path fails.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.Settings
{
    public interface ILocationsSettingsPropertyDefaultValueProvider
    {
        [NotNull]
        string DataDirectoryPath { get; }
    }
}
