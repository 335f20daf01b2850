/*
 * Submits the core settings as statistics under the given event id.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public interface ISettingsStatisticsMetricsSender
    {
        void SubmitLandaNexCoreSettings(Guid eventId);
    }
}
