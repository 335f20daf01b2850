/*
 * Builds the save file name for child documents (confirmations, protocols and GPR notifications)
 * from the main document of their circulation. The getter reaches the main document through the
 * circulation, asks a separate representation of that main document for its own save name, and
 * wraps it in a Russian reference phrase chosen by the main document's type.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Fns
{
    [RepresentationFor(typeof(Confirmation))]
    [RepresentationFor(typeof(Protocol))]
    [RepresentationFor(typeof(LandaNex.Core.Data.DocumentCirculations.MNSReport.FnsGprNotification))]
    public class ChildDocumentGuiRepresentation : DocumentGuiRepresentation
    {
        public ChildDocumentGuiRepresentation([NotNull] IDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector) : base(document, documentViewInfoFactory, printPossibilityDetector)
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
            // The cast throws InvalidCastException if this document's circulation does not
            // implement IDCWithMainDocument.
            var mainDocument = ((IDCWithMainDocument)document.DC).MainDocument;
            // The main document's representation is asked for its save name, using the extension
            // of the main document's content type.
            var mainDocumentText = guiRepresentationsFactory.CreateRepresentation(mainDocument, null).FilenameInfo.GetSaveFilename(mainDocument.ContentType.FindExtension());
            // For a main report whose save name is M, the result is the user type, then " к отчету
            // 'M'".
            return document.UserType + " " + GetMainDocumentRefText(mainDocument) + " '" + mainDocumentText + "'";
        }

        private static string GetMainDocumentRefText(IDocument mainDocument)
        {
            if (mainDocument is Report || mainDocument is StatReportDocument || mainDocument is SfrReportDocument)
                return "к отчету";
            if (mainDocument is FnsIonRequestDocument)
                return "к запросу";
            if (mainDocument is LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents.Fns534SubmissionDocument)
                return "к представлению";
            // Only report, ION request and 534 submission main documents are handled, so a new
            // main-document type needs its own branch here.
            throw new ArgumentException("Неизвестный тип ДО-та", "mainDocument");
        }

        private static readonly GUIRepresentationsFactory guiRepresentationsFactory = new GUIRepresentationsFactory();
    }
}
