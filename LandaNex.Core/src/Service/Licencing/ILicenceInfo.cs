/*
 * Describes licence data, marked immutable: raw setting bytes looked up per feature, an optional
 * splash image and title suffix, and the non-null read-only list of licenced features.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    [Immutable]
    public interface ILicenceInfo
    {
        [CanBeNull]
        byte[] FindFeatureSetting(LicencedFeature feature);

        [CanBeNull]
        Image SplashImage { get; }

        [CanBeNull]
        string MainWindowTitlePostFix { get; }

        [NotNull]
        ReadOnlyCollection<LicencedFeature> LicencedFeatures { get; }
    }
}
