/*
 * Submits web editor task statistics metrics under the given event id.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public interface IKELiteWebEditorTasksStatisticsMetricsSender
    {
        void Submit(Guid eventId);
    }
}
