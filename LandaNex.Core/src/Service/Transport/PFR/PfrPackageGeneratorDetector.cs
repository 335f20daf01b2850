/*
 * Picks the package generator class for a document circulation by asking the Edok checker. Edok
 * circulations get PfrEdokPackageGenerator and all others get PfrPackageGenerator. Only a Type is
 * returned, not an instance, so a caller such as PfrPackageGeneratorSelector must map it to a
 * registered generator object.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Edok;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR
{
    public class PfrPackageGeneratorDetector : IPfrPackageGeneratorDetector
    {
        public PfrPackageGeneratorDetector(
            [NotNull] IPfrEdokChecker pfrEdokChecker)
        {
            this.pfrEdokChecker = pfrEdokChecker ?? throw new ArgumentNullException(nameof(pfrEdokChecker));
        }

        /// <summary>
        /// The circulation is passed to the checker unchanged; the null check happens in the
        /// selector.
        /// </summary>
        public Type DetectFor(IDC dc)
        {
            return pfrEdokChecker.IsEdok(dc)
                       ? typeof(PfrEdokPackageGenerator)
                       : typeof(PfrPackageGenerator);
        }

        private readonly IPfrEdokChecker pfrEdokChecker;
    }
}
