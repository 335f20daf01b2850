/*
 * Answers with a boolean whether API access is available, taking no arguments.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public interface ILandanexApiAccessChecker
    {
        bool HasAccess();
    }
}
