/*
 * Receives the main report document of an ISfrReportDC flow. Unlike the other receivers here,
 * which hand the work to IDocumentReceiver, it composes the steps itself. It binds the flow to the
 * account's organization and to an inspection resolved from the docflow recipient, then fetches
 * the content and checks its signatures. Next it saves the unsigned content as an
 * SfrReportDocument, records the send time, saves the signatures and exports the result. Receive
 * itself catches and undoes nothing, so the order of these steps matters.
 */
using System;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.SfrReport
{
    public class SfrReportDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// All nine collaborators are required, and each null one is reported by name when the
        /// receiver is built.
        /// </summary>
        public SfrReportDocumentReceiver(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] IDocumentDatabaseSaver documentDatabaseSaver,
            [NotNull] IDocumentExporter documentExporter,
            [NotNull] IKELiteSignatureTypeDetector landaNexSignatureTypeDetector,
            [NotNull] ISignatureChecker signatureChecker,
            [NotNull] ISignatureSaver signatureSaver,
            [NotNull] ISfrSectionManager sfrSectionManager,
            [NotNull] ISfrReportDcManager sfrManager,
            [NotNull] ISfrSubjectManager sfrSubjectManager)
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.documentDatabaseSaver = documentDatabaseSaver ?? throw new ArgumentNullException(nameof(documentDatabaseSaver));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
            this.landaNexSignatureTypeDetector = landaNexSignatureTypeDetector ?? throw new ArgumentNullException(nameof(landaNexSignatureTypeDetector));
            this.signatureChecker = signatureChecker ?? throw new ArgumentNullException(nameof(signatureChecker));
            this.signatureSaver = signatureSaver ?? throw new ArgumentNullException(nameof(signatureSaver));
            this.sfrSectionManager = sfrSectionManager ?? throw new ArgumentNullException(nameof(sfrSectionManager));
            this.sfrManager = sfrManager ?? throw new ArgumentNullException(nameof(sfrManager));
            this.sfrSubjectManager = sfrSubjectManager ?? throw new ArgumentNullException(nameof(sfrSubjectManager));
        }

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if (transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if (landaNexDocument == null)
                throw new ArgumentNullException(nameof(landaNexDocument));

            var sfrDc = dc as ISfrReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является документооборотом СФР", nameof(dc));

            // Subjects are assigned before any content is fetched or saved, so an unknown
            // organization stops the receive early.
            AssignOrganization(account, sfrDc, docflow);

            var contentWithSignatures = documentContentReceiver.Receive(account, dc, landaNexDocument);
            // The check result carries the content without signatures and the certificates. A
            // failed check is surfaced by throwing the exception it returns, which ends Receive
            // before anything is saved. Throwing a stored exception this way resets its stack
            // trace.
            var checkingResult = signatureChecker.Check(landaNexDocument, contentWithSignatures);
            if (checkingResult.Exception != null)
                throw checkingResult.Exception;
            // Only the content without signatures is stored. The factory builds the
            // SfrReportDocument with the section manager and the transaction's CreationDate.
            var result = documentDatabaseSaver.Save(
                dc,
                landaNexDocument,
                checkingResult.ContentWithoutSignature,
                (content, type) => new SfrReportDocument(sfrDc, content, sfrSectionManager, transaction.CreationDate));
            sfrManager.UpdateSendTime(dc, transaction.CreationDate);
            // Saving the signatures needs the saved document, so this call must follow Save. It
            // receives the certificates from the check, the signature type detected from the
            // incoming document, and the original content with signatures intact. Export runs
            // last, after the signatures are saved.
            signatureSaver.Save(result, checkingResult.Certificates, landaNexSignatureTypeDetector.Detect(landaNexDocument), contentWithSignatures);
            documentExporter.Export(result);
            return result;
        }

        public string DocumentType => Models.Types.DocumentType.SfrReport.ReportDocument;

        /// <summary>
        /// Looks up the organization among account.FnsOrganizations by docflow.OrganizationId. A
        /// miss throws an ApplicationException whose user-facing text asks the user to refresh
        /// their user and organization data in settings. The inspection comes from
        /// FindOrCreateSfrInspection on the docflow recipient, and both subjects are then assigned
        /// to the flow together.
        /// </summary>
        private void AssignOrganization(IAccount account, ISfrReportDC dc, LandaNexDocflow docflow)
        {
            var org = account.FnsOrganizations.FirstOrDefault(o => o.OrganizationId == docflow.OrganizationId);
            if(org == null)
                throw new ApplicationException($"Не удается найти организацию с ID: {docflow.OrganizationId}.\nВозможно, соответствующая информация в программе еще не успела обновиться. Попробуйте обновить информацию для вашего пользователя в меню \"Настройки/Пользователи и организации\".");
            var sfrInspection = sfrSubjectManager.FindOrCreateSfrInspection(docflow.Description.Recipient);
            sfrManager.AssignSubjects(dc, org, sfrInspection);
        }

        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver documentDatabaseSaver;
        private readonly IDocumentExporter documentExporter;
        private readonly IKELiteSignatureTypeDetector landaNexSignatureTypeDetector;
        private readonly ISignatureChecker signatureChecker;
        private readonly ISignatureSaver signatureSaver;
        private readonly ISfrSectionManager sfrSectionManager;
        private readonly ISfrReportDcManager sfrManager;
        private readonly ISfrSubjectManager sfrSubjectManager;
    }
}
