/*
 * Typed form of the DC count and account id that the converter maps to and from string task
 * parameters.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public class OfflineDCAddingMetricSendingBackgroundTaskParameters
    {
        public int DCsCount { get; set; }
        public Guid AccountId { get; set; }
    }
}
