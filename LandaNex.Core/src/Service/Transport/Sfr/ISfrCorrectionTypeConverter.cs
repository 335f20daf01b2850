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
        /// The OrDefault variant falls back to a default value instead of failing on unknown input.
        /// Neither variant returns null.
        /// </summary>
        [NotNull]
        string ToDcApiCorrectionTypeOrDefault([CanBeNull] string landaNexCorrectionType);
    }
}
