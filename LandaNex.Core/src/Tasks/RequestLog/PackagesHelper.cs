/*
 * Turns a package info list into request jobs for an account and queues them directly after a
 * given job. A group is skipped when it has no first-document time, or when its first package's
 * time falls outside the window from fromDelegate to toDateTime. Every package in the remaining
 * groups gets a request job that inherits the given job's IsAutomatic flag. The count of Fns705
 * package jobs is reported to metrics before insertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Mns705;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public class PackagesHelper : IPackagesHelper
    {
        private readonly IJobQueueEditor jobQueueEditor;
        private readonly IFns705MetricsSender fns705MetricsSender;

        public PackagesHelper(IJobQueueEditor jobQueueEditor, IFns705MetricsSender fns705MetricsSender)
        {
            this.jobQueueEditor = jobQueueEditor;
            this.fns705MetricsSender = fns705MetricsSender;
        }

        public void CreateRequestPackageJobsAndInsert(PackageInfoList packageInfoList, Func<IAccount, Type, DateTime> fromDelegate, DateTime toDateTime, IAccount account, IJob job)
        {
            var allRequestJobs = new List<IJob>();
            foreach(var dcGroup in packageInfoList.Groups)
            {
                // Without FirstDocDateTime no PackageMark can be built, so the whole group is
                // dropped.
                if (dcGroup.FirstDocDateTime == null)
                    continue;

                // Only the first package decides the window check for the whole group. It is read
                // without a count check, so each group is expected to hold at least one package.
                var packageInfo = dcGroup.PackageInfos[0];
                var docTime = packageInfo.PackageDateTime;
                var fromTime = fromDelegate(account, packageInfo.GetType());
                // Both bounds are inclusive. For example, with a window from 09:00 to 18:00, a
                // package at 18:00 is kept and one at 18:01 is skipped.
                if (docTime < fromTime || docTime > toDateTime)
                    continue;

                foreach (var thisPackageInfo in dcGroup.PackageInfos)
                {
                    // All packages in a group share the group's FirstDocDateTime, but each mark
                    // carries its own package type.
                    var packageMark = new PackageMark(dcGroup.FirstDocDateTime.Value, thisPackageInfo.GetType());
                    var requestJob = thisPackageInfo.CreateRequestJob(account, packageMark);
                    requestJob.IsAutomatic = job.IsAutomatic;
                    allRequestJobs.Add(requestJob);
                }
            }
            // Sent even when the count is zero. Only RequestFns705PackageJob instances are
            // counted, although every created job is inserted.
            fns705MetricsSender.SubmitPackageRequestJobsCountMetrics(MetricsConstant.Event.Category.Fns705Reports, account, allRequestJobs.Count(x => x is RequestFns705PackageJob));
            jobQueueEditor.InsertAfter(job, allRequestJobs);
        }
    }
}
