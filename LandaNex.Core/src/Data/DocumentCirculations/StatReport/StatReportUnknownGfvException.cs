/*
 * Parse error whose message reports an unknown statistical-reporting form.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    internal class StatReportUnknownGfvException : StatReportDocumentParseException
    {
        public StatReportUnknownGfvException() : base("Неизвестная форма статотчетности.") { }
    }
}
