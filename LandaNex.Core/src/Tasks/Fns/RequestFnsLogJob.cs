/*
 * Fns log job with an open end. Its start is the account's last package time for the requested
 * package type, To is null, and it lists RetrieveFnsLogTask followed by
 * CreateRequestPackageJobsTask.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    class RequestFnsLogJob : LogJobBase
    {
        public RequestFnsLogJob(IAccount account) : base(account, DCType.Fns)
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

        /// <summary>
        /// Null leaves the end of the retrieval interval unset.
        /// </summary>
        public override DateTime? To => null;

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            yield return typeof(RetrieveFnsLogTask);
            yield return typeof(CreateRequestPackageJobsTask);
        }
    }
}
