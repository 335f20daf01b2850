/*
 * Submits application statistics metrics under the given event id.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public interface IApplicationStatisticsMetricsSender
    {
        void Submit(Guid eventId);
    }
}
