/*
 * Converts offline DC adding metric parameters from stored BackgroundTaskParameter items into a
 * typed object, and from that object into a string dictionary.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public interface IOfflineDCAddingMetricSendingBackgroundTaskParameterConverter
    {
        /// <summary>
        /// Accepts any IEnumerable, whereas the decrypted-content converter requires an array.
        /// </summary>
        [NotNull]
        OfflineDCAddingMetricSendingBackgroundTaskParameters ToBackgroundTaskParameters([NotNull] IEnumerable<BackgroundTaskParameter> backgroundTaskParameters);

        [NotNull]
        IDictionary<string, string> ToDictionary([NotNull] OfflineDCAddingMetricSendingBackgroundTaskParameters backgroundTaskParameters);
    }
}
