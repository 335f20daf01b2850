/*
 * Sends one statistics event with the event id and, for each type known to the DC types provider,
 * the number of DCs of that type, counted through the DC utility with an always-true filter.
 */
using System;
using System.Linq;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public class DCsCountStatisticsMetricsSender : IDCsCountStatisticsMetricsSender
    {
        private readonly IDCTypesProvider dcTypesProvider;
        private readonly IDCUtility dcUtility;
        private readonly IMetricsSender metricsSender;

        public DCsCountStatisticsMetricsSender([NotNull] IDCTypesProvider dcTypesProvider, [NotNull] IDCUtility dcUtility, [NotNull] IMetricsSender metricsSender)
        {
            this.dcTypesProvider = dcTypesProvider ?? throw new ArgumentNullException("dcTypesProvider");
            this.dcUtility = dcUtility ?? throw new ArgumentNullException("dcUtility");
            this.metricsSender = metricsSender ?? throw new ArgumentNullException("metricsSender");
        }

        public void Submit(Guid eventId)
        {
            // The cast fixes the dictionary's value type as VariableValue, which lets the Guid be
            // stored under EventId on the next line; two types with the same ToString text would
            // make ToDictionary throw.
            var variables = dcTypesProvider.Get().ToDictionary(type => type.ToString(), type => (VariableValue)dcUtility.CountDCs(type, DbExpression.True));
            // The indexer overwrites rather than adds, so a type whose text is EventId would have
            // its count replaced by the event id.
            variables["EventId"] = eventId;
            metricsSender.Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.DcCountStatistics)
                .WithVariables(variables)
                .Send();
        }
    }
}
