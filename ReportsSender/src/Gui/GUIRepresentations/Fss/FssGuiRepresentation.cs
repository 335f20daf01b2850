/*
 * Registers four FSS document types for display without overriding anything. Their naming, viewing
 * and printing therefore come entirely from DocumentGuiRepresentation.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Fss
{
    [RepresentationFor(typeof(FssReportConfirmationDocument))]
    [RepresentationFor(typeof(FssErrorDocument))]
    [RepresentationFor(typeof(FssErrorReceiptDocument))]
    [RepresentationFor(typeof(FssReceiptDocument))]
    [UsedImplicitly]
    public class FssGuiRepresentation : DocumentGuiRepresentation
    {
        public FssGuiRepresentation([NotNull] IDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector) : base(document, documentViewInfoFactory, printPossibilityDetector)
        {
        }
    }
}
