/*
 * Submits user statistics metrics under the given event id.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public interface IUserStatisticsMetricsSender
    {
        void Submit(Guid eventId);
    }
}
