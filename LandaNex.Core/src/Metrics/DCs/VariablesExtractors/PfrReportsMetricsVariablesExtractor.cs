/*
 * Builds reporting-period, GFV and form-name variables for a PFR report DC that may hold several
 * report documents. Each variable is one pipe-joined string with one entry per report, in array
 * order. This means the nth segment of every variable refers to the same report. A non-PFR DC, or
 * a null or empty report array, yields null.
 */
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

using Reporting.Api.Models.Info.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors
{
    public class PfrReportsMetricsVariablesExtractor : IMetricsVariablesExtractor
    {
        public IDictionary<string, VariableValue> Extract(IDC dc)
        {
            var pfrReportDC = dc as IPFRReportDC;
            if (pfrReportDC == null)
                return null;
            var pfrDCReports = pfrReportDC.GetReports();
            if (pfrDCReports == null || pfrDCReports.Length <= 0)
                return null;
            var reportingPeriodsVariable = ExtractReportingPeriodsFrom(pfrDCReports);
            var gfvsVariable = ExtractGFVsFrom(pfrDCReports);
            var formNamesVariable = GetFormNamesString(pfrDCReports);
            return new Dictionary<string, VariableValue>
            {
                    {"ReportingPeriods", reportingPeriodsVariable},
                    {"GFVs", gfvsVariable},
                    {"FormNames", formNamesVariable},
            };
        }

        private string ExtractReportingPeriodsFrom(IEnumerable<IPFRBunchDocument> pfrDCReports)
        {
            // A report with no period adds an empty segment rather than being skipped, which keeps
            // the positions aligned. For example, three reports where the second has no period
            // give "P1||P3".
            return string.Join("|", pfrDCReports.Select(GetPeriodDescription));

            string GetPeriodDescription(IPFRBunchDocument document)
            {
                return document.ReportingPeriod == null ? string.Empty : PeriodDescription.GetDescription(document.ReportingPeriod);
            }
        }

        private string ExtractGFVsFrom(IEnumerable<IPFRBunchDocument> pfrDCReports)
        {
            return string.Join("|", pfrDCReports.Select(x => x.Gfv.ToString()));
        }

        private string GetFormNamesString(IPFRBunchDocument[] pfrDcReports)
        {
            // Null form names also become empty segments, for the same alignment with the other
            // two variables.
            return string.Join("|", pfrDcReports.Select(x => x.FormName ?? string.Empty));
        }
    }
}
