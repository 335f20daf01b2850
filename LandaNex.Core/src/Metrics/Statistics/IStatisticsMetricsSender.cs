/*
 * Single TrySubmit entry point for statistics metrics, tagged with an event id.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public interface IStatisticsMetricsSender
    {
        void TrySubmit(Guid eventId);
    }
}
