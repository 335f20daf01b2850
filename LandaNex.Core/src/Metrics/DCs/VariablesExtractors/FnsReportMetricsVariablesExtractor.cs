/*
 * Builds reporting-period, GFV and form-name variables for a DC that is an FNS report. Any other
 * kind of DC, or one whose report is null, yields null rather than an empty dictionary.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

using Reporting.Api.Models.Info.Event;

using IDC = TelnoVik.GARLENOR.LandaNex.Core.Data.IDC;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors
{
    public class FnsReportMetricsVariablesExtractor : IMetricsVariablesExtractor
    {
        public IDictionary<string, VariableValue> Extract(IDC dc)
        {
            var report = (dc as IFnsReportDC)?.Report;
            if (report == null)
                return null;
            // The report's start and finish dates are wrapped in a period object so the shared
            // period describer can render them as text.
            var landanexPeriod = new LandaNexDatePeriod {Begin = report.ReportingPeriodStart, End = report.ReportingPeriodFinish};
            var reportingPeriodsVariable = PeriodDescription.GetDescription(landanexPeriod);
            var formNamesVariable = report.FormName;
            return new Dictionary<string, VariableValue>
            {
                {"ReportingPeriods", reportingPeriodsVariable},
                {"GFVs", report.Gfv},
                {"FormNames", formNamesVariable}
            };
        }
    }
}
