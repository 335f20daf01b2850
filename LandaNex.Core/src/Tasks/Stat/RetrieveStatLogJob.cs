/*
 * Defines the incremental Stat log job. It starts from the account's last package time for the
 * requested type and leaves To null. It names RetrieveStatLogTask as its main task and lists
 * AddLoadPrintedFormJobsTask as a further task type.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public class RetrieveStatLogJob : LogJobBase
    {
        public RetrieveStatLogJob([NotNull] IAccount account)
            : base(account, DCType.Stat)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RetrieveStatLogTask;
        }

        public override DateTime GetFrom(IAccount account, Type packageType)
        {
            // RetrieveStatLogTask passes typeof(StatPackageInfo) here, so the start is the last
            // stored Stat package time.
            return account.GetLastPackageTime(packageType);
        }

        public override DateTime? To
        {
            get { return null; }
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            yield return typeof(RetrieveStatLogTask);
            yield return typeof(AddLoadPrintedFormJobsTask);
        }
    }
}
