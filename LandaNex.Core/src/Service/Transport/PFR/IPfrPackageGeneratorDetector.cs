/*
 * Picks the generator suited to a docflow container, returning its Type rather than an instance.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR
{
    public interface IPfrPackageGeneratorDetector
    {
        [NotNull]
        Type DetectFor([NotNull] IDC dc);
    }
}
