/*
 * Renders a PFR report protocol as a plain UTF-8 text view in place of its stored content.
 * GetDocumentViewInfoInternal gathers the registration number from the circulation, the send time,
 * the positive or negative status, the processed file names, how many appendices belong to this
 * protocol, and a signature line. It hands them to the static CreateText, which joins them into a
 * fixed template.
 */
using System.Linq;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Pfr
{
    [RepresentationFor(typeof(PFRReportProtocolDocument))]
    public class PFRReportProtocolDocumentGuiRepresentation : DocumentGuiRepresentation
    {
        public PFRReportProtocolDocumentGuiRepresentation([NotNull] IDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector) : base(document, documentViewInfoFactory, printPossibilityDetector)
        {
        }

        /// <summary>
        /// Builds the protocol as plain text; appendices are counted and mentioned only by number,
        /// not listed.
        /// </summary>
        protected override IDocumentViewInfo GetDocumentViewInfoInternal()
        {
            // The cast throws when the represented document does not implement
            // IPFRReportBPIProtocolDocument.
            var protocolDocument = (IPFRReportBPIProtocolDocument)document;
            // The protocol must live in a PFR report circulation, which supplies the registration
            // number and the appendices; any other circulation type makes the cast throw.
            var pfrReportDc = (PFRReportDC)protocolDocument.DC;
            // Only appendices whose parent is this very protocol are counted, because a
            // circulation may hold several protocols.
            var apendixCount = pfrReportDc.GetDocuments<IPFRReportProtocolAppendixDocument>().Count(apendixDoc => apendixDoc.ParentDocument == protocolDocument);
            // Only a PFR representative's signature is looked for; a null result leaves the
            // affirmation empty.
            var signature = protocolDocument.FindSignature(SignatureTypes.PFRRepresentative);
            // CreateText is static and receives only plain values, so the text depends on nothing
            // but these arguments.
            var text = CreateText(pfrReportDc.PfrRegistrationNumber, protocolDocument.SendDateTime, protocolDocument.IsAffirmative,
                                  protocolDocument.GetBunchesAndAttachmentsFilenames(), apendixCount, CreateAffirmation(signature));
            return new DocumentViewInfo(ContentType.PlainUTF8, text);
        }

        private static string CreateText(string registrationNumber,
                                         System.DateTime sendDateTime,
                                         bool isAffirmative,
                                         string[] bunchAndAttachmentsFilenames,
                                         int apendixCount,
                                         string affirmation)
        {
            // TrimEnd removes the line breaks left behind by an empty affirmation or an absent
            // appendix line.
            return (@"ПРОТОКОЛ ПРИЕМА СВЕДЕНИЙ ПФР

Регистрационный номер страхователя: " + registrationNumber + @"
Дата отправки протокола: " + sendDateTime.ToString("dd.MM.yyyy HH:mm:ss") + @"
Статус протокола: " + (isAffirmative ? "положительный" : "отрицательный") + @"

При приеме были обработаны следующие файлы:
" + PFRDocumentTemplates.MakeList(bunchAndAttachmentsFilenames) +
                      (apendixCount > 0 ? string.Format(protocolAttachmentsTemplate, apendixCount) : string.Empty) + @"
" + affirmation).TrimEnd();
        }

        /// <summary>
        /// An unsigned protocol gets no affirmation line rather than failing.
        /// </summary>
        private string CreateAffirmation(ISignature signature)
        {
            if(signature == null)
                return string.Empty;
            var presentation = new SignaturePresentation(signature);
            return "Данный протокол заверен " + presentation.SignatureCertificateDescription + ".";
        }

        /// <summary>
        /// The template begins and ends with a line break, so it sits on its own line between the
        /// file list and the affirmation; for example, 2 appendices give "(2 шт.)".
        /// </summary>
        private const string protocolAttachmentsTemplate = @"
Дополнительная информация содержится в приложениях ({0} шт.).
";
    }
}
