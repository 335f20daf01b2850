/*
 * Builds reporting-period, GFV and form-name variables for an FNS ION DC from its request
 * document. A DC of another kind yields null. So does a request that throws or comes back null,
 * and read errors are logged rather than rethrown. The form name is the same fixed string for
 * every request rather than a value taken from the document.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

using log4net;

using Reporting.Api.Models.Info.Event;

using IDC = TelnoVik.GARLENOR.LandaNex.Core.Data.IDC;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors
{
    public class IonRequestMetricsVariablesExtractor : IMetricsVariablesExtractor
    {
        public IDictionary<string, VariableValue> Extract(IDC dc)
        {
            var ionDC = dc as IFnsIonDC;
            if (ionDC == null)
                return null;
            var request = TryGetDocument(ionDC);
            if (request == null)
                return null;
            var landanexPeriod = new LandaNexDatePeriod {Begin = request.BeginPeriod, End = request.EndPeriod};
            var reportingPeriodsVariable = PeriodDescription.GetDescription(landanexPeriod);
            var gfvVariable = request.Gfv;
            var formNamesVariable = "Запрос ИОН";
            return new Dictionary<string, VariableValue>
            {
                    {"ReportingPeriods", reportingPeriodsVariable},
                    {"GFVs", gfvVariable},
                    {"FormNames", formNamesVariable}
            };
        }

        /// <summary>
        /// Exceptions from GetRequest are logged and converted to null, so Extract returns null
        /// instead of propagating the error to its caller.
        /// </summary>
        private IFnsIonRequestDocument TryGetDocument(IFnsIonDC ionDC)
        {
            try
            {
                return ionDC.GetRequest();
            }
            catch (Exception e)
            {
                log.Error("Error while trying to get ion request from dc", e);
                return null;
            }
        }

        private static readonly ILog log = LogManager.GetLogger("");
    }
}
