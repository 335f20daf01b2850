/*
 * Submits bad DC statistics metrics under the given event id.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public interface IBadDCsStatisticsMetricsSender
    {
        void Submit(Guid eventId);
    }
}
