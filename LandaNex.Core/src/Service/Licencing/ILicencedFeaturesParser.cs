/*
 * Declares parsing raw bytes into a non-null list of licenced features, and looking a feature up
 * by a code that may be null, with a result that may be null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    public interface ILicencedFeaturesParser
    {
        [NotNull]
        IList<LicencedFeature> Parse([NotNull] byte[] content);

        [CanBeNull]
        LicencedFeature FindFeatureByCode([CanBeNull] string featureCode);
    }
}
