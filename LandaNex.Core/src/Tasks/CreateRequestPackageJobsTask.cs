/*
 * Task that takes a log job and asks the packages helper to create request-package jobs for the
 * job's package list and period, then insert them; it returns no result.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    [Obsolete("Use CreateRequestDocflowJobsTask")]
    public class CreateRequestPackageJobsTask : Task
    {
        public CreateRequestPackageJobsTask(IPackagesHelper packagesHelper)
        {
            this.packagesHelper = packagesHelper;
        }

        protected override object DoExecute(IJob job)
        {
            var logJob = (ILogJobBase)job;
            // GetFrom is passed as a method group, so the helper can ask for a start per account
            // and package type. A null end date is passed as DateTime.MaxValue, which leaves the
            // period open at the top. The cast throws InvalidCastException for a job that is not
            // an ILogJobBase.
            packagesHelper.CreateRequestPackageJobsAndInsert(logJob.PackageInfoList, logJob.GetFrom, logJob.To ?? DateTime.MaxValue,
                job.GetAccount(), job);
            return null;
        }

        private readonly IPackagesHelper packagesHelper;
    }
}
