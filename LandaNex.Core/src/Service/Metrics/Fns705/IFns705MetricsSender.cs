/*
 * Contract for sending FNS 705 metrics: request-news counts, package request job counts, package
 * request outcomes and stored circulation counts. The last method takes no arguments because it
 * gathers its own data.
 */
using System;
using System.Collections.Generic;

using MetricsConstant.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705
{
    public interface IFns705MetricsSender
    {
        void SubmitRequestNewsMetrics(Category category, IServerAccount account, ICollection<PackageInfoDCGroup> beforeFiltering, ICollection<PackageInfoDCGroup> afterFiltering);
        void SubmitPackageRequestJobsCountMetrics(Category category, IServerAccount account, int jobsCount);
        /// <summary>
        /// The exception parameter is optional and defaults to null.
        /// </summary>
        void SubmitPackageRequestMetrics(Category category, IServerAccount account, bool nextPackageRequestAttempt, Exception exception = null);
        void SubmitDCsCountMetrics();
    }
}
