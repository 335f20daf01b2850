/*
 * Handles incoming letter packages, choosing what to do from the package's transaction type. A
 * "letter" whose DC is not yet known creates a new letter DC. It draws on the info, description,
 * body and attachment documents, then imports their signatures. For letters from the office it
 * also queues an acknowledgement job. For a known DC only the description is stored again, and in
 * both cases the status and send time are then updated. A "letterAcknowledgement" stores the
 * acknowledgement, marks letters sent to the office as delivered, records the receive time and
 * saves the letter. Any other transaction type throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.Channel.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PfrLetters
{
    public class PfrLetterPackageReceiver : PfrPackageFormat4Receiver, IPfrLetterPackageReceiver
    {
        public PfrLetterPackageReceiver(
            [NotNull] IDCManager dcManager,
            [NotNull] ICertificateManager certificateManager,
            [NotNull] ISignaturesManager signaturesManager,
            [NotNull] ICryptServiceOld cryptService,
            [NotNull] ILetterDCManager letterManager,
            [NotNull] IPFRSubjectManager pfrSubjectManager,
            [NotNull] INHibernateService hibernateService,
            [NotNull] IJobManager jobManager,
            [NotNull] IJobQueueEditor jobQueueEditor,
            [NotNull] IDocumentExporter documentExporter)
            : base(dcManager, certificateManager, signaturesManager, cryptService, documentExporter)
        {
            if (letterManager == null) throw new ArgumentNullException(nameof(letterManager));
            if (pfrSubjectManager == null) throw new ArgumentNullException(nameof(pfrSubjectManager));
            if (hibernateService == null) throw new ArgumentNullException(nameof(hibernateService));
            if (jobManager == null) throw new ArgumentNullException(nameof(jobManager));
            if (jobQueueEditor == null) throw new ArgumentNullException(nameof(jobQueueEditor));
            this.letterManager = letterManager;
            this.pfrSubjectManager = pfrSubjectManager;
            this.hibernateService = hibernateService;
            this.jobManager = jobManager;
            this.jobQueueEditor = jobQueueEditor;
        }

        /// <summary>
        /// The DC is looked up by the package's DC id and cast to PfrLetterDC; it is null when the
        /// letter has not been received before.
        /// </summary>
        public IDC Receive(Package package, PackageInfo packageInfo, IAccount account)
        {
            var dc = (PfrLetterDC)letterManager.Find(package.DCId);
            if (package.TransactionType == "letter")
            {
                // For a letter already known, only the description is stored again. A missing
                // description fails the whole receive.
                if (dc == null)
                    dc = CreateDC(account, (PfrLetterPackageInfo)packageInfo, package);
                else
                    ReceiveDocument(dc, package, "letterDescription",
                                             (content, cType) =>
                                             new PfrLetterDescriptionDocument(dc, content, packageInfo.PackageDateTime),
                                             dc.PfrOrganization.ChiefX509Certificate, true);
                // Letters to the office become Outgoing when received back, and letters from the
                // office become Delivered.
                var status = dc.LetterDirection == PfrLetterDirection.ToUpfr ? PfrLetterDCStatus.Outgoing : PfrLetterDCStatus.Delivered;
                letterManager.SetStatus(dc, status);

                // This runs for new and already known letters alike, after the status has been
                // set.
                UpdateSendTimeIfNull(dc, packageInfo);
            }
            else if (package.TransactionType == "letterAcknowledgement")
            {
                // The DC found above is passed through as is to store the acknowledgement.
                ReceiveAcknowledgement(dc, package, packageInfo.PackageDateTime);
            }
            else
                throw new ApplicationException("Неизвестная транзакция " + package.TransactionType + ".");

            // Returns the newly created DC or the one already found.
            return dc;
        }

        /// <summary>
        /// The organization is resolved from the account and the organization id in the package
        /// info. The info document supplies the PFR code and registration number.
        /// </summary>
        private PfrLetterDC CreateDC(IAccount account, PfrLetterPackageInfo packageInfo, Package package)
        {
            var organization = pfrSubjectManager.FindPfrOrganization(account, packageInfo.GetOrganizationId());
            var infoBytes = PackageExtensions.GetPackageDocumentContent(package, "info");
            var letterInfo = new PfrLetterInfoSerializer().DeSerialize(infoBytes, null);

            // The description is received with a null certificate, whereas the body and
            // attachments below pass the organization chief's certificate.
            var letterDescriptionProxy = ReceiveDocumentProxy(package, "letterDescription", null);
            var letterDescription = new PfrLetterDescriptionSerializer().DeSerialize(letterDescriptionProxy.Data);
            var topic = letterDescription.Topic;
            var category = letterDescription.Category;
            var parentLetterId = letterDescription.ParentLetterId.ToNullableGuid();
            var sendDateTime = letterDescription.SendDateTime;
            // When the package carries no body, a proxy is built from the body id in the
            // description with Plain1251 type, so the letter still refers to its body by id.
            var bodyDocumentProxy = ReceiveDocumentProxyIfExists(package, "body", organization.ChiefX509Certificate)
                ?? DocumentProxyFactory.Create(letterDescription.Body.Id.ToGuid(), ContentType.Plain1251);
            // Each attachment listed in the description is looked up by id and file name, and ones
            // absent from the package are dropped. A null attachment list yields an empty list.
            var attachments = letterDescription.Attachments != null
                ? letterDescription.Attachments
                                                   .Select(attachment => ReceiveDocumentProxyIfExists(package, attachment.Id.ToGuid(), attachment.FileName, organization.ChiefX509Certificate))
                                                   .NotNulls().ToList()
                : new List<IFileDocumentProxy>(0);
            var letterDirection = PfrLetterDirection.Create(package);
            // The inspection is found, or created if new, from the PFR code in the info document
            // rather than from the account.
            var inspection = pfrSubjectManager.FindOrCreatePfrInspection(letterInfo.PfrCode);

            var createdDC = letterManager.CreatePfrLetter(package.DCId, letterDirection,
                                                         organization, inspection, sendDateTime, topic, category, parentLetterId, bodyDocumentProxy,
                                                         attachments);
            AssignRegNumber(createdDC, letterInfo.RegNumber);
            // The description can only be added once the DC exists, because its document is built
            // against createdDC.
            DCManager.AddDocument(letterDescriptionProxy, content => new PfrLetterDescriptionDocument(createdDC, content, packageInfo.PackageDateTime));
            // Signatures are imported last, after every stored document is in place, since each is
            // looked up on the letter by its package document id.
            ImportSignatures(package, createdDC);
            if (letterDirection == PfrLetterDirection.FromUpfr)
            {
                // An acknowledgement job is queued only when no acknowledgement is stored and none
                // is already queued, so repeated receives do not queue duplicates. ReceiveTime is
                // set at the moment of queueing.
                var packageQueued = RequestPackageJobUtility.ContainsRequestPackageJob(jobQueueEditor, createdDC.Id, "letterAcknowledgement");
                if (createdDC.FindDocument<PfrLetterAcknowledgementDocument>() == null && !packageQueued)
                {
                    createdDC.ReceiveTime = DateTime.Now;
                    jobQueueEditor.AddJob(new SendPfrLetterAcknowledgementJob(createdDC, jobManager));
                }
            }
            return createdDC;
        }

        private void ImportSignatures(Package package, PfrLetterDC letter)
        {
            var docs = package.GetDocuments();
            foreach (var doc in docs)
            {
                // Info and transport info are not stored on the letter by CreateDC, so they have
                // no matching letter document to attach signatures to.
                if (doc.Type == "info") continue;
                if (doc.Type == "transportInfo") continue;
                var packageDocument = letter.GetDocument(doc.Id);
                ImportSignatures(package, packageDocument);
            }
        }

        private void ReceiveAcknowledgement(PfrLetterDC letter, Package package, DateTime packageDateTime)
        {
            // The received acknowledgement may be null, so the code checks it below before reading
            // its receive time.
            var document = ReceiveDocument(letter, package, "letterAcknowledgement", (content, type) =>
                                                                                                                       new PfrLetterAcknowledgementDocument(letter, content, packageDateTime),
                letter.PfrOrganization.ChiefX509Certificate, true);

            // Only letters sent to the office change status here; letters from the office keep
            // theirs.
            if (letter.LetterDirection == PfrLetterDirection.ToUpfr)
                letterManager.SetStatus(letter, PfrLetterDCStatus.Delivered);

            // Without an acknowledgement document, the letter's existing ReceiveTime is left
            // unchanged.
            if (document != null)
            {
                letter.ReceiveTime = document.ReceiveDateTime;
            }

            // The letter is saved whether or not an acknowledgement document was returned.
            hibernateService.SaveOrUpdate(letter);
        }

        [NotNull] private readonly ILetterDCManager letterManager;
        [NotNull] private readonly IPFRSubjectManager pfrSubjectManager;
        [NotNull] private readonly INHibernateService hibernateService;
        [NotNull] private readonly IJobManager jobManager;
        [NotNull] private readonly IJobQueueEditor jobQueueEditor;
    }
}
