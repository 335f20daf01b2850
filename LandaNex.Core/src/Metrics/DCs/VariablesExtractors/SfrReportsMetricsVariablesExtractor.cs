/*
 * Supplies GFVs and form name for DCs that carry an Sfr report. Other DCs, or a report that cannot
 * be read, yield null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors
{
    public class SfrReportsMetricsVariablesExtractor : IMetricsVariablesExtractor
    {
        public IDictionary<string, VariableValue> Extract(IDC dc)
        {
            var sfrReportDc = dc as ISfrReportDC;
            if (sfrReportDc == null)
                return null;

            var sfrReportDocument = TryGetReport(sfrReportDc);
            if (sfrReportDocument == null)
                return null;

            return new Dictionary<string, VariableValue>
            {
                {"GFVs", ExtractGFVsFrom(sfrReportDocument.SfrSectionInfos)},
                {"FormNames", sfrReportDocument.FormName},
            };
        }

        /// <summary>
        /// Any exception from GetReport is logged and turned into null, so a broken report only
        /// drops these variables.
        /// </summary>
        private static ISfrReportDocument TryGetReport(ISfrReportDC sfrReportDc)
        {
            try
            {
                return sfrReportDc.GetReport();
            }
            catch (Exception ex)
            {
                log.Error("Error while trying to get sfr report document from dc", ex);
                return null;
            }
        }

        private string ExtractGFVsFrom(IEnumerable<SfrSectionInfo> sections)
        {
            // GFVs are joined with '|' in section order. string.Join writes null as empty, so
            // values x, null, y give 'x||y'.
            return string.Join("|", sections.Select(x => x.Gfv));
        }

        private static readonly ILog log = LogManager.GetLogger("");
    }
}
