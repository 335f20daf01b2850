/*
 * Base for log retrieval tasks: a subclass supplies package info for the job, which is merged into
 * the job's own list, and that list is returned.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public abstract class RetrieveLogTaskBase : Task
    {
        protected abstract PackageInfoList GetPackageInfoList(ILogJobBase logJob);

        protected override object DoExecute(IJob job)
        {
            var logJob = (ILogJobBase)job;
            var packageInfoList = GetPackageInfoList(logJob);
            // The result is the job's own list after the join, so each run adds to that same list
            // object.
            logJob.PackageInfoList.Join(packageInfoList);

            return logJob.PackageInfoList;
        }
    }
}
