/*
 * Extracts metric variables from a DC; here both the DC argument and the returned map may be null,
 * so callers must check.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors
{
    public interface IMetricsVariablesExtractor
    {
        [CanBeNull]
        IDictionary<string, VariableValue> Extract([CanBeNull] IDC dc);
    }
}
