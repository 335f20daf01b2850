using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// Acts on what a completed job brought: lists of packages or docflows become the jobs that
    /// receive them.
    /// </summary>
    public interface IJobResultProcessor
    {
        void Process([NotNull] IJob job, [CanBeNull] object result);
    }
}
