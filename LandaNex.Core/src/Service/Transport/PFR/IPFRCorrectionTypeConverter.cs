/*
 * Converts correction types between LandaNex and DC API forms; the DC API direction accepts null
 * but is annotated to return non-null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR
{
    public interface IPFRCorrectionTypeConverter
    {
        [NotNull]
        string ToDcApiCorrectionType([CanBeNull] string landaNexCorrectionType);

        [NotNull]
        string ToLandaNexCorrectionType([NotNull] string dcapiCorrectionType);
    }
}
