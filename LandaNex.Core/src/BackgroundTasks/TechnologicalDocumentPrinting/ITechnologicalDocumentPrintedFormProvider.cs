/*
 * Looks up the printed form document for a given document; the result may be null, so callers must
 * check.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentPrintedFormProvider
    {
        [CanBeNull]
        IPrintedFormDocument FindPrintedFormFor([NotNull] IDocument document);
    }
}
