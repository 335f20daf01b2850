/*
 * Declares storage for per-document print drive information. A record can be saved or updated,
 * looked up by document (null when none is found), or removed for a document.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentsPrinting;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.DocumentsPrinting
{
    public interface IDocumentToPrintDriveInformationManager
    {
        void SaveOrUpdate([NotNull] DocumentToPrintDriveInformation driveInformation);

        [CanBeNull]
        DocumentToPrintDriveInformation FindFor([NotNull] IDocument document);

        void RemoveFor([NotNull] IDocument document);
    }
}
