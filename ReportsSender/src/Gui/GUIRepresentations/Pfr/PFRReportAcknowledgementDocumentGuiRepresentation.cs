/*
 * Renders a PFR receipt confirmation as plain UTF-8 text. The text holds the insurer's
 * registration number, the receive time, the list of received files and, when a PFR
 * representative's signature is present, a line naming the certificate that signed it.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Pfr
{
    [RepresentationFor(typeof(PFRReportAcknowledgementDocument))]
    public class PFRReportAcknowledgementDocumentGuiRepresentation : DocumentGuiRepresentation
    {
        public PFRReportAcknowledgementDocumentGuiRepresentation([NotNull] IDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector) : base(document, documentViewInfoFactory, printPossibilityDetector)
        {
        }

        protected override IDocumentViewInfo GetDocumentViewInfoInternal()
        {
            // Both casts throw InvalidCastException unless the document and its circulation are
            // the PFR types.
            var reportConfirmation = (PFRReportAcknowledgementDocument)document;
            var reportDc = (PFRReportDC)reportConfirmation.DC;
            // A null signature means no PFR representative signature is attached, and the
            // affirmation line is then left out.
            var signature = reportConfirmation.FindSignature(SignatureTypes.PFRRepresentative);
            // The list already ends in a newline, and an unsigned affirmation is empty. TrimEnd
            // removes the trailing newlines these leave. The time uses a 24-hour clock, as in
            // 05.03.2020 14:07:09.
            var text = (@"ПОДТВЕРЖДЕНИЕ ПОЛУЧЕНИЯ СВЕДЕНИЙ ПФР

Регистрационный номер страхователя: " + reportDc.PfrRegistrationNumber + @"
Дата получения сведений: " + reportConfirmation.ReceiveDateTime.ToString("dd.MM.yyyy HH:mm:ss") + @"

Список полученных файлов:
" + PFRDocumentTemplates.MakeList(reportConfirmation.GetBunchesAndAttachmentsFilenames()) + @"
" + CreateAffirmation(signature)).TrimEnd();
            return new DocumentViewInfo(ContentType.PlainUTF8, text);
        }

        private string CreateAffirmation(ISignature signature)
        {
            if(signature == null)
                return string.Empty;
            var presentation = new SignaturePresentation(signature);
            // The description comes from SignaturePresentation of the signing certificate.
            return "Данное подтверждение заверено " + presentation.SignatureCertificateDescription + ".";
        }
    }
}
