/*
 * Parse error that StatDocumentSmartFactory throws when the OKPO is not 8 to 14 digits.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    internal class StatReportMissingOkpoException : StatReportDocumentParseException
    {
        public StatReportMissingOkpoException() : base("Не указан ОКПО.") { }
    }
}
