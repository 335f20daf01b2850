/*
 * Defines the job that receives a single transaction of an IFns534ReportDC circulation through the
 * V2 request task. It lists RequestOrganizationTask, the request task closed over IFns534ReportDC
 * and AddSendDecryptedContentBackgroundTask ahead of the tasks from RequestFnsPackageJobBase, and
 * treats only the report transaction as the start of a new circulation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions.Converting;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.TaskActualityDetectors;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction
{
    public class RequestDCApiV2Fns534TransactionJob : RequestFnsPackageJobBase
    {
        public RequestDCApiV2Fns534TransactionJob([NotNull] PackageInfo packageInfo, PackageMark packageMark, [NotNull] IAccount account)
            : base(packageInfo, packageMark, account)
        {
        }

        /// <summary>
        /// Identifies the job's main task by the request task's closed generic type.
        /// </summary>
        public override bool IsMainTask(ITask task)
        {
            return task is RequestDСApiV2TransactionTask<IFns534ReportDC>;
        }

        /// <summary>
        /// Only this exact name returns true; the request task passes the result to
        /// DCProvider.GetOrCreateDC, so every other transaction is saved only when its circulation
        /// already exists in the database.
        /// </summary>
        public override bool IsInitialTransaction()
        {
            return PackageInfo.TransactionName == "urn:transaction:report534-report";
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            return new[]
                {
                    typeof(RequestOrganizationTask),
                    typeof(RequestDСApiV2TransactionTask<IFns534ReportDC>),
                    typeof(AddSendDecryptedContentBackgroundTask)
                }.Concat(base.GetTaskTypesInternal());
        }
    }
}
