/*
 * Declares metrics for FNS 705 package requests on a server account. It reports package groups
 * before and after filtering, the job count, and each request attempt with a retry flag and an
 * optional exception. A separate parameterless call reports DC counts.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705
{
    public interface IFns705MetricsSender
    {
        void SubmitRequestNewsMetrics(MetricsConstant.Event.Category category, [NotNull] IServerAccount account, [NotNull] ICollection<PackageInfoDCGroup> beforeFiltering, [NotNull] ICollection<PackageInfoDCGroup> afterFiltering);
        void SubmitPackageRequestJobsCountMetrics(MetricsConstant.Event.Category category, [NotNull] IServerAccount account, int jobsCount);
        void SubmitPackageRequestMetrics(MetricsConstant.Event.Category category, [NotNull] IServerAccount account, bool nextPackageRequestAttempt, [CanBeNull] Exception exception = null);
        void SubmitDCsCountMetrics();
    }
}
