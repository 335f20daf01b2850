/*
 * Names saved ION responses by keeping the stored file name's stem and taking the extension from
 * the content type of the document's view.
 */
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Ion
{
    [RepresentationFor(typeof(FnsIonResponseDocument))]
    [UsedImplicitly]
    public class FnsIonResponseDocumentGuiRepresentation : DocumentWithFileNameGuiRepresentation
    {
        public FnsIonResponseDocumentGuiRepresentation([NotNull] IDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector) : base(document, documentViewInfoFactory, printPossibilityDetector)
        {
        }

        public override FilenameInfo FilenameInfo
        {
            get
            {
                return new FilenameInfo(GetSaveFilename(), document.UserType);
            }
        }

        private string GetSaveFilename()
        {
            // For the stored name "answer.xml", with a view whose content type has the extension
            // html, the result is "answer.html". Building the view info happens on every read of
            // FilenameInfo.
            return Path.GetFileNameWithoutExtension(document.FileName) + "." + GetDocumentViewInfo().ContentType.FindExtension();
        }
    }
}
