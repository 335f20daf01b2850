/*
 * Sends one statistics event describing the database reported by the current user environment: its
 * type, data source, name, version, size and whether integrated security is used, tagged with the
 * event id.
 */
using System;
using System.Collections.Generic;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Service;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public class DatabaseStatisticsMetricsSender : IDatabaseStatisticsMetricsSender
    {
        private readonly IUserEnvironment userEnvironment;
        private readonly IMetricsSender metricsSender;

        public DatabaseStatisticsMetricsSender([NotNull] IUserEnvironment userEnvironment, [NotNull] IMetricsSender metricsSender)
        {
            this.userEnvironment = userEnvironment ?? throw new ArgumentNullException("userEnvironment");
            this.metricsSender = metricsSender ?? throw new ArgumentNullException("metricsSender");
        }

        public void Submit(Guid eventId)
        {
            // DatabaseInfo is read once into a local, so all six values come from the same object.
            // The type and the integrated security flag are sent as their ToString text, while the
            // other values are passed as the properties return them, with the size under a key
            // ending in MB.
            DatabaseInfo databaseInfo = userEnvironment.DatabaseInfo;
            metricsSender.Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.DatabaseStatistics)
                .WithVariables(new Dictionary<string, VariableValue>
                {
                    {"EventId", eventId},
                    {"DatabaseType", databaseInfo.Type.ToString()},
                    {"DatabaseSource", databaseInfo.DataSource},
                    {"DatabaseName", databaseInfo.DatabaseName},
                    {"DatabaseVersion", databaseInfo.Version},
                    {"DatabaseSizeMB", databaseInfo.Size},
                    {"DatabaseIntegratedSecurity", databaseInfo.IntegratedSecurity.ToString()},
                })
                .Send();
        }
    }
}
