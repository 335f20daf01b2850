/*
 * Sends metrics events that track tasks for sending decrypted content: one when a task is created,
 * and one each when a handling attempt starts and finishes. Each public method first checks its
 * arguments, then builds an event through the metrics sender's fluent chain, and sends it. All
 * three events use the System topic and the DecryptedContentSending category, and differ by
 * action. The two private variable builders supply the event payloads. Only the create-task event
 * is tied to an account and organization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending.Metrics
{
    public class PfrDecryptedContentSendingMetricsSender : IPfrDecryptedContentSendingMetricsSender
    {
        public PfrDecryptedContentSendingMetricsSender([NotNull] IMetricsSender                                      metricsSender,
                                                       [NotNull] IPfrDecryptedContentSendingBackgroundTaskParametersConverter taskParametersConverter)
        {
            // Both dependencies are checked here, so the methods below can use them without
            // further null checks.
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.taskParametersConverter = taskParametersConverter ?? throw new ArgumentNullException(nameof(taskParametersConverter));
        }

        /// <summary>
        /// Records creation of a task. The document size is taken from whichever of the given
        /// documents has the task's document id.
        /// </summary>
        public void SubmitCreateTaskEvent([NotNull] IAccount account,
                                          Guid               organizationId,
                                          DCType             dcType,
                                          Guid               dcId,
                                          [NotNull] IDocument[]  documents,
                                          [NotNull] BackgroundTask task,
                                          MetricsConstant.Event.Label scenarioLabel)
        {
            // All checks run before the event chain starts, so a null argument throws and sends no
            // event.
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(documents == null)
                throw new ArgumentNullException(nameof(documents));
            if(task == null)
                throw new ArgumentNullException(nameof(task));

            // Only this event calls ForAccountWithHeadOrg and takes a scenario label, which ties
            // task creation to the account that created it.
            metricsSender.Event.WithTopicKey(MetricsConstant.Topic.System)
                         .WithEventPath(MetricsConstant.Event.Category.DecryptedContentSending, MetricsConstant.Event.Action.CreateTask, scenarioLabel)
                         .WithVariables(CreateVariablesFor(account, organizationId, dcType, dcId, documents, task))
                         .ForAccountWithHeadOrg(account)
                         .Send();
        }

        /// <summary>
        /// The attempt id and the task id are the only values that link this start event to the
        /// finish event for the same attempt.
        /// </summary>
        public void SubmitHandlingStart(Guid attemptId, [NotNull] BackgroundTask task)
        {
            if(task == null)
                throw new ArgumentNullException(nameof(task));

            metricsSender.Event.WithTopicKey(MetricsConstant.Topic.System)
                         .WithEventPath(MetricsConstant.Event.Category.DecryptedContentSending, MetricsConstant.Event.Action.StartHandling)
                         .WithVariables(CreateVariablesFor(attemptId, task))
                         .Send();
        }

        /// <summary>
        /// A null exception means the handling succeeded.
        /// </summary>
        public void SubmitHandlingFinish(Guid attemptId, [NotNull] BackgroundTask task, Exception exception = null)
        {
            if(task == null)
                throw new ArgumentNullException(nameof(task));

            // This uses the same chain as the start event, except for the FinishHandling action
            // and the exception text that goes into the payload.
            metricsSender.Event.WithTopicKey(MetricsConstant.Topic.System)
                         .WithEventPath(MetricsConstant.Event.Category.DecryptedContentSending, MetricsConstant.Event.Action.FinishHandling)
                         .WithVariables(CreateVariablesFor(attemptId, task, exception))
                         .Send();
        }

        private IDictionary<string, VariableValue> CreateVariablesFor(IAccount                  account,
                                                                      Guid                        organizationId,
                                                                      DCType                      dcType,
                                                                      Guid                        dcId,
                                                                      IEnumerable<IDocument> documents,
                                                                      BackgroundTask                task)
        {
            // The document id is not a field of the task, so it comes from the task's converted
            // parameters. If the converter throws here, the caller gets the error and no event is
            // sent.
            var taskParameters = taskParametersConverter.ToParameters(task.Parameters.ToArray());
            // If no given document matches the task's document id, the size is reported as
            // "Unknown".
            var document       = documents.FirstOrDefault(x => x.Id == taskParameters.DocumentId);
            // Reading the time twice records both the UTC and the local time of this machine.
            // Because they are two separate reads, the values can differ slightly.
            return new Dictionary<string, VariableValue>
            {
                {"TaskId", task.Id},
                {"Account", account.GetAccountKey().ToString()},
                {"OrganizationId", organizationId},
                {"DCType", dcType.ToString()},
                {"DCId", dcId},
                {"DocumentId", taskParameters.DocumentId},
                {"DocumentSizeInKb", GetDocumentSize(document)},
                {"MachineClientTimeUTC", DateTime.UtcNow},
                {"MachineClientTime", DateTime.Now},
            };
        }

        /// <summary>
        /// The task is not checked here because both public callers have already rejected null.
        /// </summary>
        private IDictionary<string, VariableValue> CreateVariablesFor(Guid attemptId, [NotNull] BackgroundTask task, Exception exception = null)
        {
            return new Dictionary<string, VariableValue>
            {
                {"AttemptId", attemptId},
                {"TaskId", task.Id},
                {"MachineClientTimeUTC", DateTime.UtcNow},
                {"MachineClientTime", DateTime.Now},
                {"Exception", exception.ToMetricsString()}
            };
        }

        /// <summary>
        /// The size is returned as a string so that a measured size and the "Unknown" marker can go
        /// into the same payload variable.
        /// </summary>
        private string GetDocumentSize(IDocument document)
        {
            if(document == null)
                return unknown;
            // Integer division rounds down to whole KB. For example, 2047 bytes gives "1", and
            // anything under 1024 bytes gives "0".
            return (document.GetDocumentContent().GetData().Size / 1024).ToString();
        }

        /// <summary>
        /// This is the size value reported when none of the given documents matches the task's
        /// document id.
        /// </summary>
        private const string unknown = "Unknown";
        /// <summary>
        /// This provides the fluent event builder through its Event property, and it is used for
        /// every event sent by this class.
        /// </summary>
        private readonly IMetricsSender metricsSender;
        private readonly IPfrDecryptedContentSendingBackgroundTaskParametersConverter taskParametersConverter;
    }
}
