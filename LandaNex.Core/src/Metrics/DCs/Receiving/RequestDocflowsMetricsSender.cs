/*
 * Builds and sends metrics events about receiving docflows: button clicks, docflows list requests,
 * job completions and detailed-error views. Each public method fills a dictionary of named
 * variables and passes it through the metricsSender event chain: topic key, event path, variables,
 * account, then Send. The Try methods catch and log any exception so that a failing metric does
 * not reach the caller, but the button-click methods do not. Job completion variables are merged
 * from receiving statistics and from either the DC found by the job's DCId or, when none is found,
 * the docflow metadata.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving
{
    public class RequestDocflowsMetricsSender : IRequestDocflowsMetricsSender
    {
        /// <summary>
        /// Every dependency is required, and a null one throws ArgumentNullException naming that
        /// parameter before any field is assigned.
        /// </summary>
        public RequestDocflowsMetricsSender(
            [NotNull] IMetricsSender metricsSender,
            [NotNull] IDCUtility dcUtility,
            [NotNull] IDictionaryTools dictionaryTools,
            [NotNull] IUserInterfaceTransactionNameProviderFactory userInterfaceTransactionNameProviderFactory,
            [NotNull] IErrorMessageBuilder errorMessageBuilder,
            [NotNull] IDocumentIdsExtractor documentIdsExtractor,
            [NotNull] IDCMetricsVariablesCollector dcMetricsVariablesCollector,
            [NotNull] IDCTypeDetector dcTypeDetector,
            [NotNull] IFormNameProvider formNameProvider,
            [NotNull] IRootLogger logger)
        {
            if (metricsSender == null)
                throw new ArgumentNullException("metricsSender");
            if (dcUtility == null)
                throw new ArgumentNullException("dcUtility");
            if (dictionaryTools == null)
                throw new ArgumentNullException("dictionaryTools");
            if (userInterfaceTransactionNameProviderFactory == null)
                throw new ArgumentNullException("userInterfaceTransactionNameProviderFactory");
            if (errorMessageBuilder == null)
                throw new ArgumentNullException("errorMessageBuilder");
            if (documentIdsExtractor == null)
                throw new ArgumentNullException("documentIdsExtractor");
            if (dcMetricsVariablesCollector == null)
                throw new ArgumentNullException("dcMetricsVariablesCollector");
            if (dcTypeDetector == null)
                throw new ArgumentNullException("dcTypeDetector");
            if (formNameProvider == null)
                throw new ArgumentNullException("formNameProvider");
            if (logger == null)
                throw new ArgumentNullException("logger");
            this.metricsSender = metricsSender;
            this.dcUtility = dcUtility;
            this.dictionaryTools = dictionaryTools;
            this.userInterfaceTransactionNameProviderFactory = userInterfaceTransactionNameProviderFactory;
            this.errorMessageBuilder = errorMessageBuilder;
            this.documentIdsExtractor = documentIdsExtractor;
            this.dcMetricsVariablesCollector = dcMetricsVariablesCollector;
            this.dcTypeDetector = dcTypeDetector;
            this.formNameProvider = formNameProvider;
            this.logger = logger;
        }

        /// <summary>
        /// The three tab-only button events pass a null account to the shared builder, so
        /// ForAccountWithHeadOrg receives null for them.
        /// </summary>
        public void SubmitClickCheckAndReceiveButtonEvent([CanBeNull] string currentTabName)
        {
            SubmitClickOnTheButtonEvent(MetricsConstant.Event.Label.CheckAndReceiveButton, currentTabName, null);
        }

        public void SubmitClickSendAndReceiveButtonEvent([CanBeNull] string currentTabName)
        {
            SubmitClickOnTheButtonEvent(MetricsConstant.Event.Label.SendAndReceiveButton, currentTabName, null);
        }

        public void SubmitClickReceiveForActiveAccountsButtonEvent([CanBeNull] string currentTabName)
        {
            SubmitClickOnTheButtonEvent(MetricsConstant.Event.Label.ReceiveForActiveAccountsButton, currentTabName, null);
        }

        /// <summary>
        /// Rejects a null account before any event is built, unlike the tab-only button events
        /// above.
        /// </summary>
        public void SubmitClickReceiveForAccountButtonEvent([CanBeNull] string currentTabName, [NotNull] IAccount account)
        {
            if (account == null)
                throw new ArgumentNullException("account");
            SubmitClickOnTheButtonEvent(MetricsConstant.Event.Label.ReceiveForAccountButton, currentTabName, account);
        }

        public void SubmitClickReceiveWithSelectPeriodButtonEvent([CanBeNull] string currentTabName, [NotNull] IAccount account)
        {
            if (account == null)
                throw new ArgumentNullException("account");
            SubmitClickOnTheButtonEvent(MetricsConstant.Event.Label.ReceiveWithSelectPeriodButton, currentTabName, account);
        }

        /// <summary>
        /// Shared by all five button events, which differ only in label and account. The event
        /// always goes to the System topic under the DC / Receive / label path. There is no
        /// try/catch here, so an exception from the sender reaches the caller.
        /// </summary>
        private void SubmitClickOnTheButtonEvent(MetricsConstant.Event.Label buttonLabel, [CanBeNull] string currentTabName, [CanBeNull] IAccount account)
        {
            // A null tab name becomes the literal text "NULL", so the CurrentTab variable is
            // always present with a string value.
            var variables = new Dictionary<string, VariableValue>
                {
                    {"CurrentTab", currentTabName ?? "NULL"}
                };

            metricsSender.Event
                .WithTopicKey(MetricsConstant.Topic.System)
                .WithEventPath(MetricsConstant.Event.Category.DC, MetricsConstant.Event.Action.Receive, buttonLabel)
                .WithVariables(variables)
                .ForAccountWithHeadOrg(account)
                .Send();
        }

        public void TrySubmitRequestDocflowsListEvent(Guid eventId, RequestType requestType, DCType dcType, [CanBeNull] DateTime? lastChangeDateTimeUTCFrom, [CanBeNull] DateTime? lastChangeDateTimeUTCTo, [CanBeNull] string timestampFrom, [CanBeNull] string timestampTo, [CanBeNull] IAccount account)
        {
            // Every variable is always present, and each missing optional value is sent as the
            // text "NULL" instead of being left out.
            var variables = new Dictionary<string, VariableValue>
                {
                    {"EventID", eventId},
                    {"RequestType", string.Format("{0}", requestType)},
                    {"DCType", string.Format("{0}", dcType)},
                    {"LastChangeDateTimeUTCFrom", (lastChangeDateTimeUTCFrom.HasValue ? lastChangeDateTimeUTCFrom.Value.ToString("O") : null) ?? "NULL"},
                    {"LastChangeDateTimeUTCTo", (lastChangeDateTimeUTCTo.HasValue ? lastChangeDateTimeUTCTo.Value.ToString("O") : null) ?? "NULL"},
                    {"TimestampFrom", timestampFrom ?? "NULL"},
                    {"TimestampTo", timestampTo ?? "NULL"}
                };
            // Only the send is guarded; the variables above are built before the try.
            try
            {
                metricsSender.Event
                    .WithTopicKey(MetricsConstant.Topic.System)
                    .WithEventPath(MetricsConstant.Event.Category.DC, MetricsConstant.Event.Action.Receive, MetricsConstant.Event.Label.RequestDocflowsListJob)
                    .WithVariables(variables)
                    .ForAccountWithHeadOrg(account)
                    .Send();
            }
            catch (Exception ex)
            {
                logger.Error("Error while trying submit request docflows list job completion metrics", ex);
            }
        }

        public void TrySubmitRequestDocflowJobCompletionEvent([NotNull] Core.Docflows.Receiving.Jobs.Docflow.RequestLandaNexDocflowJobBase job)
        {
            // The null check is outside the try, so a null job still throws to the caller.
            // Failures while building the variables, such as the DC lookup, the error message or
            // the document counts, happen inside the try and are only logged.
            if (job == null)
                throw new ArgumentNullException("job");
            try
            {
                metricsSender.Event
                    .WithTopicKey(MetricsConstant.Topic.System)
                    .WithEventPath(MetricsConstant.Event.Category.DC, MetricsConstant.Event.Action.Receive, MetricsConstant.Event.Label.RequestDocflowJob)
                    .WithVariables(CreateRequestLandaNexDocflowJobVariables(job))
                    .ForAccountWithHeadOrg(job.GetAccount())
                    .Send();
            }
            catch (Exception ex)
            {
                logger.Error("Error while trying submit request docflow job completion metrics", ex);
            }
        }

        /// <summary>
        /// Goes to the User topic rather than System, and its event path adds a fourth part, the
        /// JobsListWindow view. Only the job id is sent. Job is not null-checked, and every use of
        /// it is inside the try.
        /// </summary>
        public void TrySubmitShowDetailedErrorEvent([NotNull] Core.Docflows.Receiving.Jobs.Docflow.RequestLandaNexDocflowJobBase job)
        {
            try
            {
                metricsSender.Event
                    .WithTopicKey(MetricsConstant.Topic.User)
                    .WithEventPath(MetricsConstant.Event.Category.DC, MetricsConstant.Event.Action.Receive, MetricsConstant.Event.Label.ShowDetailedError, MetricsConstant.Event.View.JobsListWindow)
                    .WithVariables(
                        new Dictionary<string, VariableValue>
                            {
                                {"JobID", job.Id}
                            })
                    .ForAccountWithHeadOrg(job.GetAccount())
                    .Send();
            }
            catch (Exception ex)
            {
                logger.Error("Error while trying submit show request docflow job detailed error metrics", ex);
            }
        }

        /// <summary>
        /// Looks up the DC by job.DCId, which may give null. It then merges, in order, the
        /// receiving dictionary followed by one or more DC dictionaries into a single variable set.
        /// </summary>
        private IDictionary<string, VariableValue> CreateRequestLandaNexDocflowJobVariables(
            [NotNull] Core.Docflows.Receiving.Jobs.Docflow.RequestLandaNexDocflowJobBase job)
        {
            var dc = dcUtility.FindDC(job.DCId);
            return dictionaryTools.Merge(
                new[]
                    {
                        CreateDCReceivingVariables(job, dc)
                    }.Concat(CreateDCVariables(job, dc)));
        }

        private IDictionary<string, VariableValue> CreateDCReceivingVariables([NotNull] Core.Docflows.Receiving.Jobs.Docflow.RequestLandaNexDocflowJobBase job, [CanBeNull] IDC dc)
        {
            // The error message is built only when the job recorded at least one transaction
            // exception. Transaction names come from a provider created for the job's docflow
            // metadata. With no exceptions, the value is "NULL".
            var errorMessage = job.TransactionToExceptionMap.Count > 0
                                   ? errorMessageBuilder.Build(
                                       job.TransactionToExceptionMap,
                                       userInterfaceTransactionNameProviderFactory.CreateFor(job.DocflowMetaData))
                                   : "NULL";
            // Document ids come from the job's docflow or its default. Their Count and Contains
            // feed the two document counters below.
            var documentIds = documentIdsExtractor.ExtractFrom(job.GetDocflowOrDefault());
            return new Dictionary<string, VariableValue>
                {
                    {"EventID", job.MetricsEventId},
                    {"JobID", job.Id},
                    {"JobState", job.State.ToString()},
                    {"ErrorMessage", errorMessage},
                    {"DocumentsCountInDocflow", documentIds.Count},
                    {"DocumentsCountInDB", dc != null ? dc.GetDocuments().Count(x => documentIds.Contains(x.Id)) : 0}
                };
        }

        /// <summary>
        /// With a DC, the variables come from the DC itself. Without one, a single dictionary is
        /// built from the job's docflow metadata.
        /// </summary>
        private IEnumerable<IDictionary<string, VariableValue>> CreateDCVariables([NotNull] Core.Docflows.Receiving.Jobs.Docflow.RequestLandaNexDocflowJobBase job, [CanBeNull] IDC dc)
        {
            return dc != null ? CreateDCVariables(dc) : new[] {CreateDCVariables(job.DocflowMetaData)};
        }

        /// <summary>
        /// Appends a DCType dictionary after whatever dictionaries the collector returns for this
        /// DC.
        /// </summary>
        private IEnumerable<IDictionary<string, VariableValue>> CreateDCVariables([NotNull] IDC dc)
        {
            var dcVariables = dcMetricsVariablesCollector.Collect(dc);
            var typeVariables = new Dictionary<string, VariableValue>
                {
                    {"DCType", string.Format("{0}", dc.DCType)}
                };
            return dcVariables.Concat(new[] {typeVariables});
        }

        /// <summary>
        /// Builds the fallback DC variables from docflow metadata. GFVs are joined with "|", so
        /// GFVs 5 and 12 give "5|12". FormNames uses the same order, and a GFV without a form name
        /// contributes an empty part, so 12 without a name gives "name-of-5|". Both clock readings
        /// are taken when the dictionary is built, not when the job ran.
        /// </summary>
        private IDictionary<string, VariableValue> CreateDCVariables([NotNull] Core.Docflows.Models.LandaNexDocflow docflow)
        {
            var gfvs = docflow.Description.GFVs;
            return new Dictionary<string, VariableValue>
                {
                    {"DCid", docflow.Id},
                    {"DCType", dcTypeDetector.DetectFor(docflow).ToString()},
                    {"Org_ID", docflow.OrganizationId},
                    {"GFVs", string.Join("|", gfvs.Select(x => x.ToString()))},
                    {"FormNames", string.Join("|", gfvs.Select(GetFormName))},
                    {"MachineClientTimeUTC", DateTime.UtcNow},
                    {"MachineClientTime", DateTime.Now}
                };
        }

        /// <summary>
        /// Returns an empty string instead of null, so each GFV keeps its slot in the joined
        /// FormNames text.
        /// </summary>
        private string GetFormName(int gfv)
        {
            return formNameProvider.GetFormNameOrDefault(gfv) ?? string.Empty;
        }

        /// <summary>
        /// All dependencies are assigned once in the constructor and are non-null from then on.
        /// </summary>
        private readonly IMetricsSender metricsSender;
        private readonly IDCUtility dcUtility;
        private readonly IDictionaryTools dictionaryTools;
        private readonly IUserInterfaceTransactionNameProviderFactory userInterfaceTransactionNameProviderFactory;
        private readonly IErrorMessageBuilder errorMessageBuilder;
        private readonly IDocumentIdsExtractor documentIdsExtractor;
        private readonly IDCMetricsVariablesCollector dcMetricsVariablesCollector;
        private readonly IDCTypeDetector dcTypeDetector;
        private readonly IFormNameProvider formNameProvider;
        private readonly IRootLogger logger;
    }
}
