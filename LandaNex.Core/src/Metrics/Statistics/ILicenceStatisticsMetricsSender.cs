/*
 * Submits licence statistics metrics under the given event id.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public interface ILicenceStatisticsMetricsSender
    {
        void Submit(Guid eventId);
    }
}
