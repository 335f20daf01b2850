/*
 * Assembles the ordered list of task types that a docflow-receiving job runs for a document
 * circulation typed as IFnsIonDC. The class supplies only its own list, closing each generic task
 * over IFnsIonDC, and places it ahead of whatever list RequestLandaNexDocflowJobBase returns;
 * construction and all other behaviour come from that base job.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow
{
    public class RequestFns534IonLandaNexDocflowJob : RequestLandaNexDocflowJobBase
    {
        public RequestFns534IonLandaNexDocflowJob([CanBeNull] IAccount account, [NotNull] string name, [NotNull] IRequestLandaNexDocflowJobExceptionProcessor jobExceptionProcessor, [NotNull] IRequestDocflowsMetricsSender metricsSender, [NotNull] LandaNexDocflow docflowMetaData, bool isRetry, Guid metricsEventId)
            : base(account, name, jobExceptionProcessor, metricsSender, docflowMetaData, isRetry, metricsEventId)
        {
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Own tasks come first, so the returned sequence lists the base tasks after
            // MarkDCAsUnreadTask; Concat is lazy, so the base list is only read when the result is
            // enumerated.
            return GetCurrentJobTaskTypes<IFnsIonDC>().Concat(base.GetTaskTypesInternal());
        }

        /// <summary>
        /// Generic over the circulation type so the same list could be closed over another IDC; the
        /// generic tasks take TDC, while the non-generic ones are shared by every circulation type.
        /// </summary>
        private IEnumerable<Type> GetCurrentJobTaskTypes<TDC>() where TDC : IDC
        {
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
