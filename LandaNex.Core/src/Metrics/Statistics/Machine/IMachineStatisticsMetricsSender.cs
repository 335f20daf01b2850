/*
 * Submits machine statistics metrics under the given event id.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.Machine
{
    public interface IMachineStatisticsMetricsSender
    {
        void Submit(Guid eventId);
    }
}
