/*
 * An immutable progress report: the constructor sets the active job, which may be null, the active
 * job's index and the total number of jobs, and the private setters are used nowhere else.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Jobs
{
    [Immutable]
    public class ProgressChangedEventArgs
    {
        public ProgressChangedEventArgs([CanBeNull] IJob activeJob, int activeJobIndex, int totalJobsCount)
        {
            ActiveJob = activeJob;
            ActiveJobIndex = activeJobIndex;
            TotalJobsCount = totalJobsCount;
        }

        [CanBeNull]
        public IJob ActiveJob { get; private set; }

        public int ActiveJobIndex { get; private set; }
        public int TotalJobsCount { get; private set; }
    }
}
