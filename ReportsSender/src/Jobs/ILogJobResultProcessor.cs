using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// Turns the package list a log job received into package requests.
    /// </summary>
    public interface ILogJobResultProcessor
    {
        void Process([NotNull] IJob job, [NotNull] PackageInfoList packageInfoList);
    }
}
