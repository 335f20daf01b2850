/*
 * Sends start and finish events for each task-handling attempt to the metrics system, under the
 * system topic and the web editor category. Every event carries task variables (attempt id, task
 * id, event id, editor document id, and UTC and local machine time). These are merged with
 * variables describing the document circulation that the task's DC id finds in the database.
 * Finish events also carry a completion status and an exception message, and the word "Empty"
 * fills whichever of the two does not apply. The DC is queried once for the account and again
 * while building the variables, so each event makes two lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Metrics
{
    public class LandaNexWebEditorTaskMetricsSender : IKELiteWebEditorTaskMetricsSender
    {
        public LandaNexWebEditorTaskMetricsSender(
            [NotNull] IMetricsSender metricsSender,
            [NotNull] IDBQueryExecutor dbQueryExecutor,
            [NotNull] IDCOrganizationProvider dcOrganizationProvider,
            [NotNull] IGfvGetter gfvGetter,
            [NotNull] IFormNameExtractor formNameExtractor)
        {
            this.metricsSender =
                metricsSender
                ?? throw new ArgumentNullException(nameof(metricsSender));
            this.dbQueryExecutor =
                dbQueryExecutor
                ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
            this.dcOrganizationProvider =
                dcOrganizationProvider
                ?? throw new ArgumentNullException(nameof(dcOrganizationProvider));
            this.gfvGetter =
                gfvGetter
                ?? throw new ArgumentNullException(nameof(gfvGetter));
            this.formNameExtractor =
                formNameExtractor
                ?? throw new ArgumentNullException(nameof(formNameExtractor));
        }

        public void SubmitHandlingStart(Guid attemptId, LandaNexWebEditorTask task)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));

            var dc = QueryDC(task);
            // The account is null when no DC with the task's id exists. The event is still sent in
            // that case.
            var account = dc?.Account;

            metricsSender.Event
                         .WithTopicKey(MetricsConstant.Topic.System)
                         .WithEventPath(MetricsConstant.Event.Category.LandaNexWebEditor, MetricsConstant.Event.Action.StartHandling)
                         .WithVariables(CreateVariables(attemptId, task))
                         .ForAccountWithHeadOrg(account)
                         .Send();
        }

        public void SubmitHandlingFinish(Guid attemptId, LandaNexWebEditorTask task, DocumentEditingCompletionStatus status)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));

            // A normal finish reports the status name and "Empty" as the exception message.
            SubmitHandlingFinish(attemptId, task, status.ToString(), empty);
        }

        public void SubmitHandlingFinish(Guid attemptId, LandaNexWebEditorTask task, Exception exception)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));

            // A failed finish reports "Empty" as the status, and the exception message, or "Empty"
            // if the message is null.
            SubmitHandlingFinish(attemptId, task, empty, exception.Message ?? empty);
        }

        private void SubmitHandlingFinish(Guid attemptId, LandaNexWebEditorTask task, string status, string exceptionMessage)
        {
            var variables = CreateVariables(attemptId, task);
            // These two keys are added after the merge. They do not collide with any task or DC
            // variable key.
            variables["DocumentEditingCompletionStatus"] = status;
            variables["ExceptionMessage"] = exceptionMessage;

            var dc = QueryDC(task);
            var account = dc?.Account;

            metricsSender.Event
                         .WithTopicKey(MetricsConstant.Topic.System)
                         .WithEventPath(MetricsConstant.Event.Category.LandaNexWebEditor, MetricsConstant.Event.Action.FinishHandling)
                         .WithVariables(variables)
                         .ForAccountWithHeadOrg(account)
                         .Send();
        }

        private IDictionary<string, VariableValue> CreateVariables(Guid attemptId, LandaNexWebEditorTask task)
        {
            // The DC variables come second in the merge, so on a shared key the DC value would
            // win.
            var taskVariables = CreateTaskVariables(attemptId, task);
            var dcVariables = CreateDCVariables(task);

            return Merge(taskVariables, dcVariables);
        }

        private Dictionary<string, VariableValue> CreateTaskVariables(Guid attemptId, LandaNexWebEditorTask task)
        {
            return new Dictionary<string, VariableValue>
                   {
                       {"AttemptId", attemptId},
                       {"TaskId", task.Id},
                       {"EventId", task.EventId},
                       {"DocumentIdInEditor", task.DocumentIdInEditor},
                       {"MachineClientTimeUTC", DateTime.UtcNow},
                       {"MachineClientTime", DateTime.Now}
                   };
        }

        private IDictionary<string, VariableValue> CreateDCVariables(LandaNexWebEditorTask task)
        {
            var dc = QueryDC(task);

            // A missing DC yields no DC variables, and the event then carries only the task
            // variables.
            if (dc == null)
                return new Dictionary<string, VariableValue>();
            
            return CreateDCVariables(dc);
        }

        private IDC QueryDC(LandaNexWebEditorTask task)
        {
            return dbQueryExecutor
                   .Execute<IDCManager, IDC>(x => x.FindDC(task.DCId));
        }

        private IDictionary<string, VariableValue> CreateDCVariables(IDC dc)
        {
            // Only DCs that have a main document can supply DocumentId and GFV. All others report
            // "Unknown" for both.
            var dcWithMainDocument = dc as IDCWithMainDocument;
            var document = dcWithMainDocument?.MainDocument;
            
            // Absent values are reported as "Unknown" so every key is always present. The only
            // exception is FormName, which falls back to "None". DCType and DCId are read directly
            // and need no fallback.
            return new Dictionary<string, VariableValue>
                   {
                       {"Account", dc.Account?.GetAccountKey().ToString() ?? unknown},
                       {"OrganizationId", dcOrganizationProvider.FindOrganization(dc)?.OrganizationId.ToString() ?? unknown},
                       {"DCType", dc.DCType.ToString()},
                       {"DCId", dc.Id},
                       {"DocumentId", document?.Id.ToString() ?? unknown},
                       {"GFV", document != null ? gfvGetter.GetFor(document).ToString() : unknown},
                       {"FormName", formNameExtractor.Extract(dc) ?? "None"}
                   };
        }

        private IDictionary<string, VariableValue> Merge(IDictionary<string, VariableValue> taskVariables, IDictionary<string, VariableValue> dcVariables)
        {
            var result = new Dictionary<string, VariableValue>();
            // The indexer assignment, unlike Add, lets a later duplicate key overwrite an earlier
            // one instead of throwing.
            foreach (var variable in taskVariables.Concat(dcVariables))
                result[variable.Key] = variable.Value;
            return result;
        }

        /// <summary>
        /// These are placeholder texts for event variables with no value, so a consumer sees a word
        /// rather than a null.
        /// </summary>
        private const string empty = "Empty";
        private const string unknown = "Unknown";

        private readonly IMetricsSender metricsSender;

        private readonly IDBQueryExecutor dbQueryExecutor;
        private readonly IDCOrganizationProvider dcOrganizationProvider;
        private readonly IGfvGetter gfvGetter;
        private readonly IFormNameExtractor formNameExtractor;
    }
}
