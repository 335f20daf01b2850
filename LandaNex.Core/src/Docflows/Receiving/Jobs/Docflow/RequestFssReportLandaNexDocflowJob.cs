/*
 * Defines the receiving job for docflows typed by IFssDC, built on the shared base job whose
 * constructor receives all arguments unchanged. Unlike the other receiving jobs in this document,
 * it overrides IsActual to answer false in every case. Its task list has its own shape: there is
 * no organization check and no decrypted-content step, and it adds removal of irrelevant saved
 * documents, an Fss-specific status update and assignment of an Fss id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow
{
    public class RequestFssReportLandaNexDocflowJob : RequestLandaNexDocflowJobBase
    {
        public RequestFssReportLandaNexDocflowJob([CanBeNull] IAccount account, [NotNull] string name, [NotNull] IRequestLandaNexDocflowJobExceptionProcessor jobExceptionProcessor,
                                                [NotNull] IRequestDocflowsMetricsSender metricsSender, [NotNull] LandaNexDocflow docflowMetaData, bool isRetry, Guid metricsEventId)
            : base(account, name, jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId)
        {
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            // Both arguments are ignored, so the result does not depend on the DC manager or the
            // job queue state.
            return false;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // The common generic tasks in the list are closed over IFssDC here. The three
            // Fss-specific tasks take no type argument.
            var currentJobTaskTypes = GetCurrentJobTaskTypes<IFssDC>();
            var baseTaskTypes = base.GetTaskTypesInternal();
            // This class's twelve types come first, then the base types, in a deferred sequence
            // that keeps order.
            return currentJobTaskTypes.Concat(baseTaskTypes);
        }

        private IEnumerable<Type> GetCurrentJobTaskTypes<TDC>() where TDC : IDC
        {
            // RemoveIrrelevantSavedDocumentsTask sits between the meta request and the saving of
            // the remaining transactions. ProcessTransactionToExceptionMapTask is listed before
            // UpdateDCLastChangeDateTimeTask, the reverse of their order in the other jobs.
            return new[]
                {
                    typeof(RequestLandaNexDocflowOrganizationTask<TDC>),
                    typeof(GetLandaNexDocflowTask),
                    typeof(SaveLandaNexDocflowMainTransactionTask<TDC>),
                    typeof(RequestDCMetaTask),
                    typeof(RemoveIrrelevantSavedDocumentsTask),
                    typeof(SaveLandaNexDocflowRemainingTransactionsTask<TDC>),
                    typeof(UpdateFssDCStatusTask),
                    typeof(AssignFssIdTask),
                    typeof(ProcessTransactionToExceptionMapTask),
                    typeof(UpdateDCLastChangeDateTimeTask<TDC>),
                    typeof(UpdateAccountLastPackageDateTimeTask),
                    typeof(MarkDCAsUnreadTask)
                };
        }
    }
}
