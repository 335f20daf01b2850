/*
 * Builds, for one non-null account, a non-null map of metric variables keyed by name that count
 * certificates by type.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.User
{
    public interface ICertificateTypeCountVariablesProvider
    {
        [NotNull]
        IDictionary<string, VariableValue> GetFor([NotNull] IAccount account);
    }
}
