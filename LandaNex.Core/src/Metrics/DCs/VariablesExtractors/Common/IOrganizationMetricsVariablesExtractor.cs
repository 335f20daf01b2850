/*
 * Turns an organization into a non-null map of metric variables keyed by name; the compiler picks
 * the IOrganization or IPFROrganization overload from the argument's static type.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors.Common
{
    public interface IOrganizationMetricsVariablesExtractor
    {
        [NotNull]
        IDictionary<string, VariableValue> ExtractFrom([NotNull] IOrganization organization);

        [NotNull]
        IDictionary<string, VariableValue> ExtractFrom([NotNull] IPFROrganization organization);
    }
}
