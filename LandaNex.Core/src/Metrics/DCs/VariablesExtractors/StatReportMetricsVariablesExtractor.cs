/*
 * Extracts the reporting-period, form-version and form-name variables from a statistics-report
 * circulation. Extract casts the circulation, reads its report through TryGetDocument, which logs
 * and swallows any exception, and builds the period text from the report's begin and end dates. It
 * returns null when the circulation is of another kind or its report cannot be read.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

using log4net;

using Reporting.Api.Models.Info.Event;

using IDC = TelnoVik.GARLENOR.LandaNex.Core.Data.IDC;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors
{
    /// <summary>
    /// Builds the report variables for a statistics-report circulation.
    /// </summary>
    public class StatReportMetricsVariablesExtractor : IMetricsVariablesExtractor
    {
        public IDictionary<string, VariableValue> Extract(IDC dc)
        {
            var statDC = dc as IStatReportDC;
            // Any circulation that is not a statistics report yields null before the report is
            // read.
            if (statDC == null)
                return null;
            var document = TryGetDocument(statDC);
            if (document == null)
                return null;
            // The report's begin and end dates are wrapped as a period so the shared period
            // description produces the text.
            var landanexPeriod = new LandaNexDatePeriod {Begin = document.BeginPeriod, End = document.EndPeriod};
            var statReportingPeriodVariable = PeriodDescription.GetDescription(landanexPeriod);
            var statGfvVariable = document.Gfv;
            var statFormNameVariable = document.FormName;
            // The keys match those of the other report extractors, and the values are passed
            // through as read from the report.
            return new Dictionary<string, VariableValue>
            {
                    {"ReportingPeriods", statReportingPeriodVariable},
                    {"GFVs", statGfvVariable},
                    {"FormNames", statFormNameVariable},
            };
        }

        private IStatReportDocument TryGetDocument(IStatReportDC statDC)
        {
            try
            {
                // Exceptions while reading the report are logged and become null, so no variables
                // are produced.
                return statDC.GetReport();
            }
            catch (Exception e)
            {
                log.Error("Error while trying to get stat report document from dc", e);
                return null;
            }
        }

        private static readonly ILog log = LogManager.GetLogger("");
    }
}
