/*
 * Registers export properties for Report documents on top of those from
 * MainDocumentPropertyExtractor. Most delegates read a report field directly. The period
 * properties are derived from ReportingPeriodStart and ReportingPeriodFinish through
 * PeriodDescription. When the year or period part is missing, fixed fallback texts are returned
 * instead of null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    [UsedImplicitly]
    public class ReportDocumentPropertyExtractor : MainDocumentPropertyExtractor<Report>
    {
        public ReportDocumentPropertyExtractor([NotNull] IFormatsDocumentGetter formatsDocumentGetter, [NotNull] IFormsClassification formsClassification)
            : base(formatsDocumentGetter, formsClassification)
        {
            // GetInnKpp is called again for each of inn, kpp and innkpp, so the three values come
            // from separate calls rather than one shared result.
            RegisterDelegate("inn", d => d.GetInnKpp().Inn);
            RegisterDelegate("kpp", d => d.GetInnKpp().Kpp);
            RegisterDelegate("innkpp", d => d.GetInnKpp().ToString());
            RegisterDelegate("reportingPeriodStart", d => d.ReportingPeriodStart);
            RegisterDelegate("reportingPeriodFinish", d => d.ReportingPeriodFinish);
            RegisterDelegate("fullName", d => d.FullName);
            RegisterDelegate("idPol", d => d.IdPol);
            RegisterDelegate("formName", d => d.FormName);
            RegisterDelegate("contentLength", d => d.ContentLength);
            RegisterDelegate("knd", d => d.Knd);
            RegisterDelegate("prizVidDok", d => d.PrizVidDok);
            RegisterDelegate("formNameFromKnd", d => d.FormNameFromKnd);
            // sendDateTime is taken from the report's document circulation, not from the report
            // itself.
            RegisterDelegate("sendDateTime", d => d.DC.SendTime);

            RegisterDelegate("reportingPeriod", d => PeriodDescription.GetDescription(d.ReportingPeriodStart, d.ReportingPeriodFinish));
            RegisterDelegate("reportingPeriodYear", d => GetReportingPeriodYear(d));
            // When the parsed description has no period part, the fixed text for an undetermined
            // period is returned.
            RegisterDelegate("reportingPeriodDescription", d => GetPeriodDescription(d).PeriodPart ?? "Период не определен");
        }

        /// <summary>
        /// Returns the parsed year as text, or a fixed text saying the year is not set when Parse
        /// yields no year part.
        /// </summary>
        private string GetReportingPeriodYear(Report report)
        {
            var periodDescription = GetPeriodDescription(report);

            if (periodDescription.YearPart.HasValue)
                return periodDescription.YearPart.ToString();

            return "Год не задан";
        }

        /// <summary>
        /// Both the year and the period-part properties parse the same start and finish dates here,
        /// once for each property request.
        /// </summary>
        private PeriodDescription GetPeriodDescription(Report report)
        {
            return PeriodDescription.Parse(report.ReportingPeriodStart, report.ReportingPeriodFinish);
        }
    }
}
