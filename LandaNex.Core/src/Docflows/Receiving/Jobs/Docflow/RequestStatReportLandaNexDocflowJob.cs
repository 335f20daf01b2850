/*
 * Defines the receiving job for docflows typed by IStatReportDC. The constructor passes every
 * argument to the shared base job unchanged. Its eleven task types, placed ahead of the base
 * class's types, follow the generic pipeline without an account requisites update or an
 * organization check, and they keep the generic decrypted-content background step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow
{
    public class RequestStatReportLandaNexDocflowJob : RequestLandaNexDocflowJobBase
    {
        public RequestStatReportLandaNexDocflowJob([CanBeNull] IAccount account, [NotNull] string name, [NotNull] IRequestLandaNexDocflowJobExceptionProcessor jobExceptionProcessor,
                                                 [NotNull] IRequestDocflowsMetricsSender metricsSender, [NotNull] LandaNexDocflow docflowMetaData, bool isRetry, Guid metricsEventId)
            : base(account, name, jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId)
        {
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Every generic task type in the list is bound to IStatReportDC by this call.
            var currentJobTaskTypes = GetCurrentJobTaskTypes<IStatReportDC>();
            var baseTaskTypes = base.GetTaskTypesInternal();
            // Concat defers evaluation and preserves order, so these eleven types precede the base
            // types.
            return currentJobTaskTypes.Concat(baseTaskTypes);
        }

        private IEnumerable<Type> GetCurrentJobTaskTypes<TDC>() where TDC : IDC
        {
            // Saving the remaining transactions follows the meta request, and the
            // decrypted-content background tasks come just before the unread mark, which is the
            // last type listed here.
            return new[]
                {
                    typeof(RequestLandaNexDocflowOrganizationTask<TDC>),
                    typeof(GetLandaNexDocflowTask),
                    typeof(SaveLandaNexDocflowMainTransactionTask<TDC>),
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
