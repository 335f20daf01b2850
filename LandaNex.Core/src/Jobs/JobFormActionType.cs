/*
 * Four action states, numbered atStop 0 through atStopping 3 by default.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Jobs
{
    public enum JobFormActionType
    {
        atStop,
        atGo,
        atClose,
        atStopping
    }
}
