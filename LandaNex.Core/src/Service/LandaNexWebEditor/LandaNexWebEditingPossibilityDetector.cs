/*
 * Decides whether a document circulation may be edited in the web editor. Only FNS 534 report and
 * stat report circulations can qualify. Each must be below a status threshold and have an account,
 * an organization and a main document, and IDocumentEditorDetector must report an allowed editor
 * for that main document.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor
{
    public class LandaNexWebEditingPossibilityDetector : IKELiteWebEditingPossibilityDetector
    {
        [NotNull]
        private readonly IDocumentEditorDetector documentEditorDetector;

        private const string highlanderEditorName = "hl";
        private const string candyEditorName = "cf";

        public LandaNexWebEditingPossibilityDetector([NotNull] IDocumentEditorDetector documentEditorDetector)
        {
            this.documentEditorDetector = documentEditorDetector ?? throw new ArgumentNullException(nameof(documentEditorDetector));
        }

        /// <summary>
        /// Pattern matching checks IFns534ReportDC first, so an object implementing both interfaces
        /// is judged by the FNS 534 rules. Any other type, including null, falls through to false.
        /// </summary>
        public bool IsEditable(IDC dc)
        {
            switch(dc)
            {
                case IFns534ReportDC fns534ReportDc:
                    return IsEditable(fns534ReportDc);
                case IStatReportDC statReportDc:
                    return IsEditable(statReportDc);
            }
            return false;
        }

        private bool IsEditable(IFns534ReportDC dc)
        {
            // Relies on enum ordering: Sent and every status value above it block editing.
            if(dc.Fns534Status >= Fns534ReportDCStatus.Sent)
                return false;
            if(dc.Account == null || dc.Organization == null || dc.MainDocument == null)
                return false;
            // Any attachment document disqualifies the circulation. The "hl" editor is checked
            // before "cf", and the second check runs only if the first returns false.
            if(dc.FindDocuments<IAttachmentDocument>().Count != 0)
                return false;
            return documentEditorDetector.HasEditor(dc.MainDocument, highlanderEditorName) || documentEditorDetector.HasEditor(dc.MainDocument, candyEditorName);
        }

        private bool IsEditable(IStatReportDC dc)
        {
            // Delivered and every status value above it block editing; only the "cf" editor is
            // checked for stat reports.
            if(dc.Status >= StatReportDCStatus.Delivered)
                return false;
            if(dc.Account == null || dc.Organization == null || dc.MainDocument == null)
                return false;
            return documentEditorDetector.HasEditor(dc.MainDocument, candyEditorName);
        }
    }
}
