using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr
{
    /// <summary>
    /// Converts local correction types into the form used by the docflow API.
    /// </summary>
    public interface ISfrCorrectionTypeConverter
    {
        [NotNull]
        string ToDcApiCorrectionType([CanBeNull] string landaNexCorrectionType);

        /// <summary>
        /// Unlike ToDcApiCorrectionType, the OrDefault variant gives null for a null correction type,
        /// so a description leaves the value out.
        /// </summary>
        [CanBeNull]
        string ToDcApiCorrectionTypeOrDefault([CanBeNull] string landaNexCorrectionType);
    }
}
