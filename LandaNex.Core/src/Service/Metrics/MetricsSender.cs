/*
 * Entry point for metrics. Each read of Event starts a fresh builder, so concurrent or repeated
 * event chains never share builder fields.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics
{
    public class MetricsSender : IMetricsSender
    {
        private readonly IReportingClient reportingClient;

        public MetricsSender([NotNull] IReportingClient reportingClient)
        {
            this.reportingClient = reportingClient ?? throw new ArgumentNullException(nameof(reportingClient));
        }

        public IEventInfoTopic Event => new EventInfoSenderBuilder(reportingClient);
    }
}
