/*
 * Defines the receiving job for docflows whose data contract is IFns534ReportDC. The constructor
 * passes every argument unchanged to the shared base job, and the class adds only the list of task
 * types for this docflow kind. GetTaskTypesInternal puts this class's twelve task types ahead of
 * whatever the base class returns, so the report-specific steps come first and the inherited ones
 * follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow
{
    public class RequestFns534ReportLandaNexDocflowJob : RequestLandaNexDocflowJobBase
    {
        public RequestFns534ReportLandaNexDocflowJob([CanBeNull] IAccount account, [NotNull] string name, [NotNull] IRequestLandaNexDocflowJobExceptionProcessor jobExceptionProcessor,
                                                   [NotNull] IRequestDocflowsMetricsSender metricsSender, [NotNull] LandaNexDocflow docflowMetaData, bool isRetry, Guid metricsEventId)
            : base(account, name, jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId)
        {
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Closing the generic helper over IFns534ReportDC binds every generic task in the list
            // to that contract. The Fns534 submission job builds the same twelve types and differs
            // only in this type argument.
            var currentJobTaskTypes = GetCurrentJobTaskTypes<IFns534ReportDC>();
            var baseTaskTypes = base.GetTaskTypesInternal();
            // Concat is deferred and keeps order, so a base list of B types yields 12 + B types
            // with this class's types first.
            return currentJobTaskTypes.Concat(baseTaskTypes);
        }

        private IEnumerable<Type> GetCurrentJobTaskTypes<TDC>() where TDC : IDC
        {
            // The organization check is listed after the main transaction is saved and before DC
            // meta is requested, and MarkDCAsUnreadTask is the last type this class adds.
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
