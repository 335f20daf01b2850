/*
 * Sends decrypted-content-sending events to the system metrics topic, one when a task is created
 * and one at the start and one at the finish of each handling attempt. Creation events carry
 * account, organization, DC, transaction, document and size details and are tied to the account
 * with its head organization. Handling events carry only the attempt id, task id, clock times and
 * the exception text. Transaction and document ids are read back from the task's parameters
 * through the converter instead of being passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending.Metrics
{
    public class DecryptedContentSendingMetricsSender : IDecryptedContentSendingMetricsSender
    {
        public DecryptedContentSendingMetricsSender(
            [NotNull] IMetricsSender metricsSender,
            [NotNull] IDecryptedContentSendingBackgroundTaskParametersConverter taskParametersConverter)
        {
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.taskParametersConverter = taskParametersConverter ?? throw new ArgumentNullException(nameof(taskParametersConverter));
        }

        public void SubmitCreateTaskEvent(IAccount account, Guid organizationId, DCType dcType, Guid dcId, IDocument[] documents, BackgroundTask task, MetricsConstant.Event.Label scenarioLabel)
        {
            // documents must not be null, but it may be empty or may lack the task's document; the
            // size is then reported as Unknown.
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(documents == null)
                throw new ArgumentNullException(nameof(documents));
            if(task == null)
                throw new ArgumentNullException(nameof(task));

            // Only creation events add the scenario label as a third path part and attach the
            // account.
            metricsSender.Event
                .WithTopicKey(MetricsConstant.Topic.System)
                .WithEventPath(MetricsConstant.Event.Category.DecryptedContentSending, MetricsConstant.Event.Action.CreateTask, scenarioLabel)
                .WithVariables(CreateVariablesFor(account, organizationId, dcType, dcId, documents, task))
                .ForAccountWithHeadOrg(account)
                .Send();
        }

        public void SubmitHandlingStart(Guid attemptId, BackgroundTask task)
        {
            if(task == null)
                throw new ArgumentNullException(nameof(task));

            metricsSender.Event
                .WithTopicKey(MetricsConstant.Topic.System)
                .WithEventPath(MetricsConstant.Event.Category.DecryptedContentSending, MetricsConstant.Event.Action.StartHandling)
                .WithVariables(CreateVariablesFor(attemptId, task))
                .Send();
        }

        public void SubmitHandlingFinish(Guid attemptId, BackgroundTask task, Exception exception = null)
        {
            if(task == null)
                throw new ArgumentNullException(nameof(task));

            metricsSender.Event
                .WithTopicKey(MetricsConstant.Topic.System)
                .WithEventPath(MetricsConstant.Event.Category.DecryptedContentSending, MetricsConstant.Event.Action.FinishHandling)
                .WithVariables(CreateVariablesFor(attemptId, task, exception))
                .Send();
        }

        private IDictionary<string, VariableValue> CreateVariablesFor(IAccount account, Guid organizationId, DCType dcType, Guid dcId, IEnumerable<IDocument> documents, BackgroundTask task)
        {
            // Converts the parameters the task holds at this moment, so the reported ids follow
            // whatever was last set on it.
            var parameters = taskParametersConverter.ToDecryptedContentSendingBackgroundTaskParameters(task.Parameters.ToArray());

            // Picks the task's own document out of those passed in; no match leaves it null.
            var document = documents.FirstOrDefault(x => x.Id == parameters.DocumentId);

            return new Dictionary<string, VariableValue>
            {
                {"TaskId", task.Id},
                {"Account", account.GetAccountKey().ToString()},
                {"OrganizationId", organizationId},
                {"DCType", dcType.ToString()},
                {"DCId", dcId},
                {"TransactionId", parameters.TransactionId},
                {"DocumentId", parameters.DocumentId},
                {"DocumentSizeInKb", GetDocumentSize(document)},
                {"MachineClientTimeUTC", DateTime.UtcNow},
                {"MachineClientTime", DateTime.Now}
            };
        }

        /// <summary>
        /// Start events and successful finishes pass no exception.
        /// </summary>
        private IDictionary<string, VariableValue> CreateVariablesFor(Guid attemptId, BackgroundTask task, Exception exception = null)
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

        private string GetDocumentSize(IDocument document)
        {
            if(document == null)
                return unknown;
            // Reported as Size divided by 1024, as text; for an integer Size this rounds down,
            // e.g. 3000 gives 2 and 1023 gives 0.
            return (document.GetDocumentContent().GetData().Size / 1024).ToString();
        }

        /// <summary>
        /// Sent as the document size when the task's document is not among those passed in.
        /// </summary>
        private const string unknown = "Unknown";
        private readonly IMetricsSender metricsSender;
        private readonly IDecryptedContentSendingBackgroundTaskParametersConverter taskParametersConverter;
    }
}
