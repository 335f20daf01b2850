/*
 * Defines the receiving job for docflows typed by IPFRReportDC, built on the shared base job that
 * receives every constructor argument unchanged. Its task list starts with an account requisites
 * update and uses PFR-specific tasks to save the main transaction and the decrypted-content
 * background tasks. GetTaskTypesInternal returns these twelve types followed by the base class's
 * types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Pfr;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow
{
    public class RequestPfrReportLandaNexDocflowJob : RequestLandaNexDocflowJobBase
    {
        public RequestPfrReportLandaNexDocflowJob([CanBeNull] IAccount account, [NotNull] string name, [NotNull] IRequestLandaNexDocflowJobExceptionProcessor jobExceptionProcessor,
                                                [NotNull] IRequestDocflowsMetricsSender metricsSender, [NotNull] LandaNexDocflow docflowMetaData, bool isRetry, Guid metricsEventId)
            : base(account, name, jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId)
        {
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Only the common generic tasks are closed over IPFRReportDC. The two PFR-specific
            // tasks in the list are not generic.
            var currentJobTaskTypes = GetCurrentJobTaskTypes<IPFRReportDC>();
            var baseTaskTypes = base.GetTaskTypesInternal();
            // The sequence is deferred and keeps order: these twelve types first, then the
            // inherited ones.
            return currentJobTaskTypes.Concat(baseTaskTypes);
        }

        private IEnumerable<Type> GetCurrentJobTaskTypes<TDC>() where TDC : IDC
        {
            // UpdateAccountRequisitesTask is listed ahead of the organization request.
            // SaveLandaNexPfrDocflowMainTransactionTask takes the place of the generic
            // main-transaction task, and no organization check is listed.
            return new[]
                {
                    typeof(UpdateAccountRequisitesTask),
                    typeof(RequestLandaNexDocflowOrganizationTask<TDC>),
                    typeof(GetLandaNexDocflowTask),
                    typeof(SaveLandaNexPfrDocflowMainTransactionTask),
                    typeof(RequestDCMetaTask),
                    typeof(SaveLandaNexDocflowRemainingTransactionsTask<TDC>),
                    typeof(UpdateDCStatusTask<TDC>),
                    typeof(UpdateDCLastChangeDateTimeTask<TDC>),
                    typeof(ProcessTransactionToExceptionMapTask),
                    typeof(UpdateAccountLastPackageDateTimeTask),
                    typeof(SaveSendPfrDecryptedContentBackgroundTasksTask),
                    typeof(MarkDCAsUnreadTask)
                };
        }
    }
}
