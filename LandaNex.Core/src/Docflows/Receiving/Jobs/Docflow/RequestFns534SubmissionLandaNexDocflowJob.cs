/*
 * Defines the receiving job for docflows typed by IFns534SubmissionDC. The constructor only
 * forwards its arguments to the shared base job. The class overrides the task list so its own
 * twelve task types come first and the types returned by the base implementation follow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow
{
    public class RequestFns534SubmissionLandaNexDocflowJob : RequestLandaNexDocflowJobBase
    {
        public RequestFns534SubmissionLandaNexDocflowJob([CanBeNull] IAccount account, [NotNull] string name, [NotNull] IRequestLandaNexDocflowJobExceptionProcessor jobExceptionProcessor,
                                                       [NotNull] IRequestDocflowsMetricsSender metricsSender, [NotNull] LandaNexDocflow docflowMetaData, bool isRetry, Guid metricsEventId)
            : base(account, name, jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId)
        {
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Every generic task type below is closed over IFns534SubmissionDC through this call.
            // The list matches the Fns534 report job type for type, so a step changed here may
            // need the same change there.
            var currentJobTaskTypes = GetCurrentJobTaskTypes<IFns534SubmissionDC>();
            var baseTaskTypes = base.GetTaskTypesInternal();
            // The result is lazy and ordered. With B inherited types it holds 12 + B entries, and
            // this class's entries lead.
            return currentJobTaskTypes.Concat(baseTaskTypes);
        }

        private IEnumerable<Type> GetCurrentJobTaskTypes<TDC>() where TDC : IDC
        {
            // Saving the main transaction precedes CheckDCOrganizationTask, and the
            // decrypted-content background tasks are listed just before the unread mark closes the
            // class's own steps.
            return new[]
                {
                    typeof(RequestLandaNexDocflowOrganizationTask<TDC>),
                    typeof(GetLandaNexDocflowTask),
                    typeof(SaveLandaNexDocflowMainTransactionTask<TDC>),
                    typeof(CheckDCOrganizationTask<TDC>),
                    typeof(RequestDCMetaTask),
                    typeof(SaveLandaNexDocflowRemainingTransactionsTask<TDC>),
                    typeof(UpdateDCStatusTask<TDC>),
                    typeof(UpdateDCLastChangeDateTimeTask<TDC>),
                    typeof(ProcessTransactionToExceptionMapTask),
                    typeof(UpdateAccountLastPackageDateTimeTask),
                    typeof(SaveSendDecryptedContentBackgroundTasksTask<TDC>),
                    typeof(MarkDCAsUnreadTask)
                };
        }
    }
}
