/*
 * Reports the same three metric points as the decrypted-content metrics sender, with identical
 * signatures: task creation, handling start and handling finish.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using MetricsConstant = TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending.Metrics
{
    public interface IPfrDecryptedContentSendingMetricsSender
    {
        /// <summary>
        /// The DC is passed as a DCType and a Guid id, alongside its documents, the task and a
        /// scenario label.
        /// </summary>
        void SubmitCreateTaskEvent([NotNull] IAccount account, Guid organizationId, DCType dcType, Guid dcId, [NotNull] IDocument[] documents, [NotNull] BackgroundTask task, MetricsConstant.Event.Label scenarioLabel);
        /// <summary>
        /// The start and finish calls of one handling attempt can share the same attemptId.
        /// </summary>
        void SubmitHandlingStart(Guid attemptId, [NotNull] BackgroundTask task);
        void SubmitHandlingFinish(Guid attemptId, [NotNull] BackgroundTask task, [CanBeNull] Exception exception = null);
    }
}
