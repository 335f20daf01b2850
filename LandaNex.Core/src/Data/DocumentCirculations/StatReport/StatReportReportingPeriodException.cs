/*
 * Parse error whose message says the reporting period couldn't be determined.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    internal class StatReportReportingPeriodException : StatReportDocumentParseException
    {
        public StatReportReportingPeriodException() : base("Не удалось определить отчетный период.") { }
    }
}
