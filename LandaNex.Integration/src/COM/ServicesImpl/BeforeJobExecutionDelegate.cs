/*
 * Callback signature for the point before a job runs, carrying the job, its index and the total
 * job count.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    public delegate void BeforeJobExecutionDelegate([NotNull] IJobDescriptor currentJob, int currentJobIndex, int totalJobCount);
}
