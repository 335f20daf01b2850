/*
 * Parse error whose message says the reporting-period code is missing.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    internal class StatReportPeriodCodeException : StatReportDocumentParseException
    {
        public StatReportPeriodCodeException() : base("Не указан код отчетного периода.") { }
    }
}
