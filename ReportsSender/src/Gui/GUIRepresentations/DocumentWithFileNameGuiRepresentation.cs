/*
 * Represents protocol appendix, statistics and SFR report documents like any other document,
 * except that the suggested file name comes from the document's FileName instead of its
 * Description.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    /// <summary>
    /// RepresentationForAttribute is declared with Inherited = false, so these three registrations
    /// are the only ones this class carries; the base class's registrations are not passed down to
    /// it.
    /// </summary>
    [RepresentationFor(typeof(PFRReportProtocolAppendixDocument))]
    [RepresentationFor(typeof(StatReportDocument))]
    [RepresentationFor(typeof(SfrReportDocument))]
    public class DocumentWithFileNameGuiRepresentation : DocumentGuiRepresentation
    {
        public DocumentWithFileNameGuiRepresentation([NotNull] IDocument documentWithFileName, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector)
            : base(documentWithFileName, documentViewInfoFactory, printPossibilityDetector)
        {
        }

        public override FilenameInfo FilenameInfo => new FilenameInfo(document.FileName);
    }
}
