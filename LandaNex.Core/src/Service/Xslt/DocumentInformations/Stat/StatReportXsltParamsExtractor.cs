/*
 * Builds the four stylesheet parameters for statistics reports from a StatReportDC's report and
 * organization. Unlike the FNS extractor, it always adds every key, putting fallbacks in place of
 * missing values.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Stat
{
    public class StatReportXsltParamsExtractor : IStatReportXsltParamsExtractor
    {
        public Dictionary<string, object> GetParams(IStatReportDC statReportDC)
        {
            var report = statReportDC.GetReport();
            var reportPeriodDescriptions = PeriodDescription.GetDescription(report.BeginPeriod, report.EndPeriod);
            // An empty period description becomes "неизвестный период", and that same fallback
            // goes into both periodName and the report description.
            if (string.IsNullOrEmpty(reportPeriodDescriptions))
                reportPeriodDescriptions = "неизвестный период";
            // For example, form F with period Q gives "F; за Q", while a null form name gives
            // "неизвестная форма; за Q".
            var reportDescription = (report.FormName ?? "неизвестная форма") + "; за " + reportPeriodDescriptions;
            // A null organization or title yields an empty NameNP rather than a missing key.
            var tpName = statReportDC.Organization?.Title;
            return new Dictionary<string, object>
                   {
                       {XsltParamReportDescription, reportDescription},
                       {XsltParamReportFilename, report.FileName ?? string.Empty},
                       {XsltParamReportPeriod, reportPeriodDescriptions},
                       {XsltParamTaxPayerName, tpName ?? string.Empty}
                   };
        }

        private const string XsltParamReportDescription = "ReportInfo";
        private const string XsltParamReportFilename = "ReportFileName";
        private const string XsltParamReportPeriod = "periodName";
        private const string XsltParamTaxPayerName = "NameNP";
    }
}
