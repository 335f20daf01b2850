/*
 * Reports metrics for decrypted-content sending at three points: task creation, the start of
 * handling and the end of handling.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using MetricsConstant = TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending.Metrics
{
    public interface IDecryptedContentSendingMetricsSender
    {
        /// <summary>
        /// Takes the DC as a DCType and a Guid id rather than as an object, together with its
        /// documents, the created task and a scenario label.
        /// </summary>
        void SubmitCreateTaskEvent([NotNull] IAccount account, Guid organizationId, DCType dcType, Guid dcId, [NotNull] IDocument[] documents, [NotNull] BackgroundTask task, MetricsConstant.Event.Label scenarioLabel);
        /// <summary>
        /// Both handling calls take an attemptId, so one attempt's start and finish events can
        /// carry the same Guid.
        /// </summary>
        void SubmitHandlingStart(Guid attemptId, [NotNull] BackgroundTask task);
        void SubmitHandlingFinish(Guid attemptId, [NotNull] BackgroundTask task, [CanBeNull] Exception exception = null);
    }
}
