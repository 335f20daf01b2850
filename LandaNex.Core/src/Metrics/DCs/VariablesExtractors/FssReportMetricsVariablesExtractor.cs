/*
 * Builds reporting-period, GFV and form-name variables for an FSS DC from its report document. A
 * DC of another kind returns null. An FSS DC whose report cannot be read also returns null,
 * because the read is wrapped in a try that logs the exception and returns null. The GFV comes
 * from the injected getter and is guarded the same way. A failure there only replaces that one
 * value with Unknown, and the rest of the dictionary is still returned.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

using log4net;

using Reporting.Api.Models.Info.Event;

using IDC = TelnoVik.GARLENOR.LandaNex.Core.Data.IDC;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors
{
    public class FssReportMetricsVariablesExtractor : IMetricsVariablesExtractor
    {
        public FssReportMetricsVariablesExtractor([NotNull]IGfvGetter gfvGetter)
        {
            this.gfvGetter = gfvGetter ?? throw new ArgumentNullException(nameof(gfvGetter));
        }

        public IDictionary<string, VariableValue> Extract(IDC dc)
        {
            var fssDC = dc as IFssDC;
            if (fssDC == null)
                return null;
            var document = TryGetDocument(fssDC);
            if (document == null)
                return null;
            var landanexPeriod = new LandaNexDatePeriod {Begin = document.BeginPeriod, End = document.EndPeriod};
            var reportingPeriodsVariable = PeriodDescription.GetDescription(landanexPeriod);
            // Falls back to the literal Unknown, so GFVs is still present in the dictionary when
            // the getter throws.
            var gfvVariable = TryGetGFV(document) ?? "Unknown";
            var formNamesVariable = document.FormName;
            return new Dictionary<string, VariableValue>
            {
                    {"ReportingPeriods", reportingPeriodsVariable},
                    {"GFVs", gfvVariable},
                    {"FormNames", formNamesVariable}
            };
        }

        private IFssReportDocument TryGetDocument(IFssDC fssDC)
        {
            try
            {
                return fssDC.GetReport();
            }
            catch (Exception e)
            {
                log.Error("Error while trying to get fss report document from dc", e);
                return null;
            }
        }

        /// <summary>
        /// The getter's result is converted with ToString. Any exception, including one from that
        /// conversion, is logged and turned into null.
        /// </summary>
        private string TryGetGFV(IFssReportDocument document)
        {
            try
            {
                var gfv = gfvGetter.GetFor(document);
                return gfv.ToString();
            }
            catch (Exception e)
            {
                log.Error("Error while trying to get gfv value", e);
                return null;
            }
        }

        private static readonly ILog log = LogManager.GetLogger("");
        private readonly IGfvGetter gfvGetter;
    }
}
