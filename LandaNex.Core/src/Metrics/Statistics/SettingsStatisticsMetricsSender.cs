/*
 * Reads a fixed set of values from the core settings object at call time and sends them with the
 * event id under the statistics topic. The values are the gzip implementation, backup location,
 * BackupRSBaseFiles flag, file storage location and file size threshold.
 */
using System;
using System.Collections.Generic;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    /// <summary>
    /// Sends selected core settings as one event labelled LandaNexCoreSettings within the settings
    /// category.
    /// </summary>
    public class SettingsStatisticsMetricsSender : ISettingsStatisticsMetricsSender
    {
        private readonly IMetricsSender metricsSender;
        private readonly IKELiteCoreSettings landaNexCoreSettings;

        public SettingsStatisticsMetricsSender([NotNull] IMetricsSender metricsSender, [NotNull] IKELiteCoreSettings landaNexCoreSettings)
        {
            this.metricsSender = metricsSender ?? throw new ArgumentNullException("metricsSender");
            this.landaNexCoreSettings = landaNexCoreSettings ?? throw new ArgumentNullException("landaNexCoreSettings");
        }

        /// <summary>
        /// Settings are read when this method runs, not at construction, so each event reflects
        /// whatever the settings object returns at that moment. Dotted keys such as
        /// Backup.BackupsLocation group values by the settings section they come from.
        /// BackupRSBaseFiles is sent as its ToString text.
        /// </summary>
        public void SubmitLandaNexCoreSettings(Guid eventId)
        {
            metricsSender.Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.SettingsStatistics, label: MetricsConstant.Event.Label.LandaNexCoreSettings)
                .WithVariables(new Dictionary<string, VariableValue>
                {
                    {"EventId", eventId},
                    {"GzipImplementation", landaNexCoreSettings.GzipImplementation},
                    {"Backup.BackupsLocation", landaNexCoreSettings.BackupSetting.BackupsLocation},
                    {"Backup.BackupRSBaseFiles", landaNexCoreSettings.BackupSetting.BackupRSBaseFiles.ToString()},
                    {"FileStorage.Location", landaNexCoreSettings.FileStorageSettings.Location},
                    {"FileStorage.FileSizeThreshold", landaNexCoreSettings.FileStorageSettings.FileSizeThreshold},
                })
                .Send();
        }
    }
}
