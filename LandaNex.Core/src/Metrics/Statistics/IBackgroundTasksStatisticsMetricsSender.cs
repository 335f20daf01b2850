/*
 * Submits background task statistics metrics under the given event id.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public interface IBackgroundTasksStatisticsMetricsSender
    {
        void Submit(Guid eventId);
    }
}
