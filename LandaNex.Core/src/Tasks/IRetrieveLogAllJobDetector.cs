/*
 * Tells whether a job is a retrieve-log-all job.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IRetrieveLogAllJobDetector
    {
        bool IsRetrieveLogAll(IJob job);
    }
}
