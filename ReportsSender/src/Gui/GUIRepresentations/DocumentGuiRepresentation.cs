/*
 * Wraps one document for the GUI, answering whether it can be displayed, opened, saved or printed,
 * and supplying its view info, signatures, suggested file name and save dialog captions. View info
 * comes from the injected factory once and is then cached, and both CanDisplay and CanPrint read
 * it through that cache.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    [UsedImplicitly]
    [RepresentationFor(typeof(Document), true)]
    [RepresentationFor(typeof(PFRChecksSummaryDocumentStub))]
    public class DocumentGuiRepresentation : IDocumentGuiRepresentation
    {
        public DocumentGuiRepresentation([NotNull] IDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector)
        {
            this.document = document;
            this.documentViewInfoFactory = documentViewInfoFactory;
            this.printPossibilityDetector = printPossibilityDetector;
        }

        public IDocumentViewInfo GetDocumentViewInfo()
        {
            // Lazy cache: the first call asks GetDocumentViewInfoInternal, and later calls reuse
            // the stored result, so whatever an override returns is fixed after the first read.
            return documentViewInfo = documentViewInfo ?? GetDocumentViewInfoInternal();
        }

        public virtual IAlternativeViewInfo GetAlternativeViewInfo()
        {
            // No alternative view by default; overrides may supply one.
            return null;
        }

        public DCType DCType => document.DC.DCType;

        public virtual bool CanDisplay => GetDocumentViewInfo().ContentType.CanDisplay();

        public virtual bool CanOpen => document.HasContent();

        public virtual bool CanSave => document.HasContent();

        public virtual bool CanPrint => printPossibilityDetector.CanPrint(document, GetDocumentViewInfo().ContentType);

        public virtual SaveFileDialogInfo SaveFileDialogInfo => new SaveFileDialogInfo("Сохранение документа", "Документы");

        public IList<ISignature> Signatures => document.Signatures;

        /// <summary>
        /// Built from the document description; DocumentWithFileNameGuiRepresentation replaces this
        /// with the file name.
        /// </summary>
        public virtual FilenameInfo FilenameInfo => new FilenameInfo(document.Description);

        protected virtual IDocumentViewInfo GetDocumentViewInfoInternal()
        {
            return documentViewInfoFactory.Create(document, null);
        }

        protected readonly IDocument document;
        protected readonly IDocumentViewInfoFactory documentViewInfoFactory;
        private readonly IPrintPossibilityDetector printPossibilityDetector;
        private IDocumentViewInfo documentViewInfo;
    }
}
