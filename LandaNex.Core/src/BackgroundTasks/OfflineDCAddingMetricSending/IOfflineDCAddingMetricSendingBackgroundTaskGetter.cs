/*
 * Loads offline DC adding metric tasks through GetFromBase into a dictionary keyed by Guid; the
 * result is annotated never to be null.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public interface IOfflineDCAddingMetricSendingBackgroundTaskGetter
    {
        [NotNull]
        IDictionary<Guid, BackgroundTask> GetFromBase();
    }
}
