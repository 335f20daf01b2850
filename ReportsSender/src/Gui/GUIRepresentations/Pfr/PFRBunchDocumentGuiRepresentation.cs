/*
 * Shows PFR bunch documents normally while their content exists. Once the content is gone, it
 * shows the shared deleted-content notice instead.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Pfr
{
    [RepresentationFor(typeof(PFRBunchDocument))]
    public class PFRBunchDocumentGuiRepresentation : DocumentWithFileNameGuiRepresentation
    {
        public PFRBunchDocumentGuiRepresentation([NotNull] IDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector) : base(document, documentViewInfoFactory, printPossibilityDetector)
        {
        }

        public override IAlternativeViewInfo GetAlternativeViewInfo()
        {
            // A null result means no alternative view, so the document is shown as usual.
            if(!document.HasContent())
                return PfrDeletedViewInfoFactory.Create();
            return null;
        }
    }
}
