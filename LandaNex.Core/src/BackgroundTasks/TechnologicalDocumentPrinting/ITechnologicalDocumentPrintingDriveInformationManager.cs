/*
 * Handles drive information for documents to print. GetOrCreateFor always yields a non-null value
 * by annotation, and RemoveFor takes any number of documents as params.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentsPrinting;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentPrintingDriveInformationManager
    {
        [NotNull]
        DocumentToPrintDriveInformation GetOrCreateFor([NotNull] IDocument document);
        void RemoveFor(params IDocument[] documents);
    }
}
