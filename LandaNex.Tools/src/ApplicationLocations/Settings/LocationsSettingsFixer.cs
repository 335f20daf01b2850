/*
 * Repairs the DataDirectoryPath of loaded LocationsSettings. The stored path has its environment
 * variables expanded and is used to build a Directory. If that construction throws, the path is
 * replaced with the provider's default; otherwise the original path is stored in collapsed form.
 * Both outcomes are logged to the Core logger.
 */
using System;
using log4net;
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.Settings
{
    public class LocationsSettingsFixer : IXmlSettingsFixer<LocationsSettings>
    {
        public LocationsSettingsFixer([NotNull] ILocationsSettingsPropertyDefaultValueProvider defaultValueProvider, [NotNull] IEnvironmentVariablesCollapser environmentVariablesCollapser)
        {
            // Both dependencies are required at construction, so Fix never runs without them.
            this.defaultValueProvider = defaultValueProvider ?? throw new ArgumentNullException("defaultValueProvider");
            this.environmentVariablesCollapser = environmentVariablesCollapser ?? throw new ArgumentNullException("environmentVariablesCollapser");
        }

        public void Fix(LocationsSettings settings)
        {
            if (settings == null) throw new ArgumentNullException("settings");
            // A valid path goes through Collapse before being stored, while an invalid one is
            // replaced by the default exactly as the provider returns it, without collapsing.
            settings.DataDirectoryPath = IsInvalid(settings.DataDirectoryPath) ? defaultValueProvider.DataDirectoryPath : environmentVariablesCollapser.Collapse(settings.DataDirectoryPath);
        }

        private bool IsInvalid(string path)
        {
            try
            {
                // Only the construction matters; any exception it raises, including
                // ArgumentNullException from expanding a null path, makes the path count as
                // invalid.
                var _ = new Directory(Environment.ExpandEnvironmentVariables(path));
                log.Info(string.Format("Directory '{0}' found", path));
                return false;
            }
            catch(Exception exception)
            {
                log.Error("DataFolder value of locations settings is invalid. Default value will be restored.", exception);
                // Logs the default that Fix then assigns, read from the same provider.
                log.Info(string.Format("Newly restored DataFolder value is '{0}'", defaultValueProvider.DataDirectoryPath));
                return true;
            }
        }

        private readonly ILocationsSettingsPropertyDefaultValueProvider defaultValueProvider;
        private readonly IEnvironmentVariablesCollapser environmentVariablesCollapser;
        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
