/*
 * Info-type keys that select which news log to request.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public static class LogInfoTypes
    {
        public const string LetterDCNews = "letterDCNews";
        public const string AllFnsDCNews = "allFnsReportDCNews";
        public const string AllIonDCNews = "allIonDCNews";
    }
}
