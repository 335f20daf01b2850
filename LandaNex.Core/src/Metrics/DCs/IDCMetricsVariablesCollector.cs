/*
 * Collect builds metrics variables for an IDC, which may be null, as a non-null array of
 * name-to-VariableValue dictionaries.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs
{
    public interface IDCMetricsVariablesCollector
    {
        [NotNull]
        IDictionary<string, VariableValue>[] Collect([CanBeNull] IDC dc);
    }
}
