/*
 * Names saved FSS report files with FssReportFilenameGenerator instead of the base naming.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Fss
{
    [RepresentationFor(typeof(FssReportDocument))]
    [UsedImplicitly]
    public class FssReportGuiRepresentation : DocumentGuiRepresentation
    {
        public FssReportGuiRepresentation([NotNull] IDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector) : base(document, documentViewInfoFactory, printPossibilityDetector)
        {
        }

        public override FilenameInfo FilenameInfo
        {
            get
            {
                // The cast throws InvalidCastException for documents not implementing
                // IFssReportDocument. The extension is fixed to xml whatever the content type.
                return new FilenameInfo(new FssReportFilenameGenerator().GetFilenameForSaving((IFssReportDocument)document, "xml"));
            }
        }
    }
}
