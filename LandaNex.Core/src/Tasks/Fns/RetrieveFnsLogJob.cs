/*
 * Fns log job that resumes from the account's last package time for the requested type and leaves
 * To null. After RetrieveFnsLogTask it lists AddLoadPrintedFormJobsTask and
 * AddLoadCheckResultsJobsTask as follow-up task types.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    /// <summary>
    /// Джоба, которая получает логи за последнее время.
    /// </summary>
    public class RetrieveFnsLogJob : LogJobBase
    {
        public RetrieveFnsLogJob(IAccount account) : base(account, DCType.Fns)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RetrieveFnsLogTask;
        }

        public override DateTime GetFrom(IAccount account, Type packageType)
        {
            return account.GetLastPackageTime(packageType);
        }

        public override DateTime? To => null;

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Yielded in this order: the retrieve task comes first and is the one IsMainTask
            // recognises.
            yield return typeof(RetrieveFnsLogTask);
            yield return typeof(AddLoadPrintedFormJobsTask);
            yield return typeof(AddLoadCheckResultsJobsTask);
        }
    }
}
