/*
 * Builds the fallback licence: no splash image, an empty title suffix, no licensed features and no
 * feature settings.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    internal class DefaultLicenceInfoCreator
    {
        [NotNull]
        public ILicenceInfo Get()
        {
            return new LicenceInfo(null, string.Empty, new List<LicencedFeature>(), new Dictionary<LicencedFeature, byte[]>());
        }
    }
}
