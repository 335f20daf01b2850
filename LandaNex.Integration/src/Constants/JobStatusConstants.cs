/*
 * String states a job can hold, from Unprocessed and Executing to Successful, Failed, Canceled,
 * Skipped and NotActual. Canceled and Skipped resemble the Cancel and Skip decisions in
 * JobProcessDecisionConstants but are different strings.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Constants
{
    [ComVisible(false)]
    public static class JobStatusConstants
    {
        public const string Unprocessed = "Unprocessed";
        public const string Executing = "Executing";
        public const string Successful = "Successful";
        public const string Failed = "Failed";
        public const string Canceled = "Canceled";
        public const string Skipped = "Skipped";
        public const string NotActual = "NotActual";
    }
}
