/*
 * Maps a non-null DC to a non-null string used as a metrics variable.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs
{
    public interface INeedWarrantFlagVariableGetter
    {
        [NotNull]
        string GetFor([NotNull] IDC dc);
    }
}
