/*
 * Job for requesting an FNS 705 package, marked Obsolete. It is always actual without consulting
 * the DC manager or the job queue. It treats a transaction as initial when the transaction's name
 * equals MNSReportDC's Report transaction type name. RequestFns705PackageTask is its only task
 * type and its main task.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Mns705
{
    [Obsolete("Получение 705 не поддерживается")]
    public class RequestFns705PackageJob : RequestFnsPackageJobBase
    {
        public RequestFns705PackageJob(PackageInfo packageInfo, [CanBeNull] PackageMark packageMark, IAccount account)
            : base(packageInfo, packageMark, account)
        {
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            return true;
        }

        public override bool IsInitialTransaction()
        {
            return PackageInfo.TransactionName == MNSReportDC.TransactionTypes.Report.Name;
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RequestFns705PackageTask;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Replaces the base list entirely, so no base task types are included for this job.
            return new Type[1] {typeof(RequestFns705PackageTask)};
        }
    }
}
