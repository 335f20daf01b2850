/*
 * Supplies the current time twice, as UTC and as local machine time, taken at the moment of
 * extraction. The DC argument is ignored, so this never returns null.
 */
using System;
using System.Collections.Generic;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors
{
    public class CurrentDateTimeMetricsVariablesExtractor : IMetricsVariablesExtractor
    {
        public IDictionary<string, VariableValue> Extract(IDC dc)
        {
            return new Dictionary<string, VariableValue>
            {
                {"MachineClientTimeUTC", DateTime.UtcNow},
                {"MachineClientTime", DateTime.Now},
            };
        }
    }
}
