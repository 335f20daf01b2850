/*
 * Internal check status; Unknown comes first, so default(LandaNexCheckStatus) is Unknown.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models
{
    public enum LandaNexCheckStatus
    {
        Unknown,
        Executing,
        Success,
        Failed
    }
}
