/*
 * Four string decisions for handling a job after an error. JobExecutionDecisionDelegate likewise
 * returns a string.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Constants
{
    [ComVisible(false)]
    public static class JobProcessDecisionConstants
    {
        public const string Retry = "Retry";
        public const string Cancel = "Cancel";
        public const string Skip = "Skip";
        public const string Stop = "Stop";
    }
}
