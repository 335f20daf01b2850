/*
 * Gives letter and PFR attachment documents the same file-name-based representation as their base
 * class, changing only the save dialog captions.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    [RepresentationFor(typeof(LetterAttachmentDocument))]
    [RepresentationFor(typeof(PFRAttachmentDocument))]
    public class AttachmentDocumentGuiRepresentation : DocumentWithFileNameGuiRepresentation
    {
        public AttachmentDocumentGuiRepresentation([NotNull] IAttachmentDocument attachmentDocument, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector)
            : base(attachmentDocument, documentViewInfoFactory, printPossibilityDetector)
        {
        }

        /// <summary>
        /// A new SaveFileDialogInfo is built on each read, with attachment-specific title and
        /// filter captions in place of the general document ones.
        /// </summary>
        public override SaveFileDialogInfo SaveFileDialogInfo => new SaveFileDialogInfo("Сохранение приложения", "Файлы");
    }
}
