/*
 * Maps a check status to the state string of a check task: Success becomes completed, Executing
 * becomes executing, and Failed becomes failed.
 */
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public class LandaNexCheckStatusToCheckStateConverter : IKELiteCheckStatusToCheckStateConverter
    {
        public string Convert(LandaNexCheckStatus checkStatus)
        {
            switch (checkStatus)
            {
                case LandaNexCheckStatus.Success:
                    return "urn:check:completed";
                case LandaNexCheckStatus.Executing:
                    return "urn:check:executing";
                case LandaNexCheckStatus.Failed:
                    return "urn:check:failed";
                // Any other status, including an undefined enum value, becomes "unknown-state"
                // instead of throwing.
                default:
                    return "unknown-state";
            }
        }
    }
}
