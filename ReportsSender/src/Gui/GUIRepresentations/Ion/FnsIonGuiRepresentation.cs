/*
 * Base representation for ION acknowledgements and protocols. It saves under the document's stored
 * file name and passes its user type as the second value; FnsIonRequestDocumentGuiRepresentation
 * replaces that second value.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Ion
{
    [RepresentationFor(typeof(FnsIonRequestAcknowledgementDocument))]
    [RepresentationFor(typeof(FnsIonProtocolDocument))]
    public class FnsIonGuiRepresentation : DocumentWithFileNameGuiRepresentation
    {
        public FnsIonGuiRepresentation([NotNull] IDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector) : base(document, documentViewInfoFactory, printPossibilityDetector)
        {
        }

        public override FilenameInfo FilenameInfo
        {
            get
            {
                return new FilenameInfo(document.FileName, document.UserType);
            }
        }
    }
}
