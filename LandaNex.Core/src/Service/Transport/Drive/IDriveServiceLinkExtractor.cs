/*
 * Contract for deriving a non-null link from a non-null initial upload link.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public interface IDriveServiceLinkExtractor
    {
        [NotNull]
        string ExtractFrom([NotNull] string initialUploadLink);
    }
}
