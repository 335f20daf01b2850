/*
 * Tells the XML settings machinery which file holds the reporting API settings. The file is taken
 * from the application configuration location and is read from it on every access to SettingsFile
 * rather than cached.
 */
using System;
using LandaNex.Common.Tools.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.Settings
{
    public class ReportingApiSettingsFileProvider : IXmlSettingsFileProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingApiSettingsFileProvider"/> class.
        /// </summary>
        /// <param name="configurationLocation">Локация файла конфигурации приложения.</param>
        /// <exception cref="ArgumentNullException"><paramref name="configurationLocation"/> is null.</exception>
        public ReportingApiSettingsFileProvider([NotNull] IApplicationConfigurationLocation configurationLocation)
        {
            if (configurationLocation == null)
                throw new ArgumentNullException("configurationLocation");

            this.configurationLocation = configurationLocation;
        }

        /// <summary>
        /// Expression-bodied, so any change in the location's file is seen on the next read.
        /// </summary>
        public IFile SettingsFile => configurationLocation.ReportingApiSettingFile;

        private readonly IApplicationConfigurationLocation configurationLocation;
    }
}
