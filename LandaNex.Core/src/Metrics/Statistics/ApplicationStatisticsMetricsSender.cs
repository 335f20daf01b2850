/*
 * Reports where the application lives on disk. Each Submit call sends one statistics event
 * carrying the event id and the root directory paths of the installation, configuration, logs and
 * default data locations. The five dependencies are checked for null once at construction and then
 * only read, so each Submit call uses whatever paths the location objects report at that moment.
 */
using System;
using System.Collections.Generic;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public class ApplicationStatisticsMetricsSender : IApplicationStatisticsMetricsSender
    {
        private readonly IMetricsSender metricsSender;
        private readonly IApplicationInstallationLocation applicationInstallationLocation;
        private readonly IApplicationConfigurationLocation applicationConfigurationLocation;
        private readonly IApplicationLogsLocation applicationLogsLocation;
        private readonly IApplicationDataDefaultLocation applicationDataDefaultLocation;

        /// <summary>
        /// Every dependency must be non-null; a null argument fails construction with
        /// ArgumentNullException naming that parameter, so Submit never has to check them.
        /// </summary>
        public ApplicationStatisticsMetricsSender([NotNull] IMetricsSender metricsSender, [NotNull] IApplicationInstallationLocation applicationInstallationLocation, [NotNull] IApplicationConfigurationLocation applicationConfigurationLocation, [NotNull] IApplicationLogsLocation applicationLogsLocation, [NotNull] IApplicationDataDefaultLocation applicationDataDefaultLocation)
        {
            this.metricsSender = metricsSender ?? throw new ArgumentNullException("metricsSender");
            this.applicationInstallationLocation = applicationInstallationLocation ?? throw new ArgumentNullException("applicationInstallationLocation");
            this.applicationConfigurationLocation = applicationConfigurationLocation ?? throw new ArgumentNullException("applicationConfigurationLocation");
            this.applicationLogsLocation = applicationLogsLocation ?? throw new ArgumentNullException("applicationLogsLocation");
            this.applicationDataDefaultLocation = applicationDataDefaultLocation ?? throw new ArgumentNullException("applicationDataDefaultLocation");
        }

        public void Submit(Guid eventId)
        {
            // The event is built fluently and sent by the final Send call. Each directory is
            // resolved through GetPath when Submit runs rather than being cached. The five
            // variable keys are distinct literals, so the collection initializer's Add calls
            // cannot collide.
            metricsSender.Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.ApplicationStatistics)
                .WithVariables(new Dictionary<string, VariableValue>
                {
                    {"EventId", eventId},
                    {"InstallationDirectory", applicationInstallationLocation.RootDirectory.GetPath()},
                    {"ConfigurationDirectory", applicationConfigurationLocation.RootDirectory.GetPath()},
                    {"LogsDirectory", applicationLogsLocation.RootDirectory.GetPath()},
                    {"DataDefaultDirectory", applicationDataDefaultLocation.RootDirectory.GetPath()},
                })
                .Send();
        }
    }
}
