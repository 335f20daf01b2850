/*
 * Callback signature for the point after a job runs, carrying the job, its index, the total job
 * count and an exception that may be null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    public delegate void AfterJobExecutionDelegate([NotNull] IJobDescriptor currentJob, int currentJobIndex, int totalJobCount, [CanBeNull] Exception exception);
}
