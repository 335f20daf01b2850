/*
 * Defines the receiving job for docflows typed by ISfrReportDC. The constructor forwards its
 * arguments to the shared base job, and the class contributes eleven task types placed before the
 * base class's types. Compared with the PFR job it keeps the generic main-transaction task,
 * updates status through an Sfr-specific task, and lists no decrypted-content step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow
{
    public class RequestSfrReportLandaNexDocflowJob : RequestLandaNexDocflowJobBase
    {
        public RequestSfrReportLandaNexDocflowJob([CanBeNull] IAccount account, [NotNull] string name, [NotNull] IRequestLandaNexDocflowJobExceptionProcessor jobExceptionProcessor,
                                                [NotNull] IRequestDocflowsMetricsSender metricsSender, [NotNull] LandaNexDocflow docflowMetaData, bool isRetry, Guid metricsEventId)
            : base(account, name, jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId)
        {
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // The common generic tasks are closed over ISfrReportDC through this type argument.
            var currentJobTaskTypes = GetCurrentJobTaskTypes<ISfrReportDC>();
            var baseTaskTypes = base.GetTaskTypesInternal();
            // The result is deferred and ordered, with the eleven Sfr types ahead of the inherited
            // ones.
            return currentJobTaskTypes.Concat(baseTaskTypes);
        }

        private IEnumerable<Type> GetCurrentJobTaskTypes<TDC>() where TDC : IDC
        {
            // Account requisites are updated first, as in the PFR job. UpdateSfrDCStatusTask
            // replaces the generic status task, and MarkDCAsUnreadTask ends the class's own steps.
            return new Type[]
                {
                    typeof(UpdateAccountRequisitesTask),
                    typeof(RequestLandaNexDocflowOrganizationTask<TDC>),
                    typeof(GetLandaNexDocflowTask),
                    typeof(SaveLandaNexDocflowMainTransactionTask<TDC>),
                    typeof(RequestDCMetaTask),
                    typeof(SaveLandaNexDocflowRemainingTransactionsTask<TDC>),
                    typeof(UpdateSfrDCStatusTask),
                    typeof(UpdateDCLastChangeDateTimeTask<TDC>),
                    typeof(ProcessTransactionToExceptionMapTask),
                    typeof(UpdateAccountLastPackageDateTimeTask),
                    typeof(MarkDCAsUnreadTask)
                };
        }
    }
}
