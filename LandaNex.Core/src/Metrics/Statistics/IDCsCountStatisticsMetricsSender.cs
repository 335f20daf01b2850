/*
 * Submits DC count statistics metrics under the given event id.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public interface IDCsCountStatisticsMetricsSender
    {
        void Submit(Guid eventId);
    }
}
