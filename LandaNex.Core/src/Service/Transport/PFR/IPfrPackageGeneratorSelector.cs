/*
 * Returns a non-null PFR package generator instance chosen for the given docflow container.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR
{
    public interface IPfrPackageGeneratorSelector
    {
        [NotNull]
        IPfrPackageGenerator SelectFor([NotNull] IDC dc);
    }
}
