/*
 * Submits database statistics metrics under the given event id.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public interface IDatabaseStatisticsMetricsSender
    {
        void Submit(Guid eventId);
    }
}
