/*
 * Turns an incoming letter package into a stored letter document circulation. Receive looks the
 * circulation up by the package's id and dispatches on the transaction name. A letter transaction
 * creates the circulation from the package's info, body, attachments and optional confirmation, or
 * updates an existing one's status. A confirmation or any other transaction adds documents to a
 * circulation that must already exist. Contacts come from the local contact store or, on a miss,
 * from the remote API client built for the account, and new circulations are saved through the
 * hibernate service after their signatures are imported.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Letter
{
    public class LetterPackageReceiver : PackageFormat4Receiver, ILetterPackageReceiver
    {
        private readonly ILetterDCManager letterManager;
        private readonly ILetterContactManager letterContactManager;
        private readonly IOrganizationsManager organizationsManager;
        private readonly INHibernateService hibernateService;
        private readonly IKELiteApiClientFactory landaNexApiClientFactory;

        public LetterPackageReceiver([NotNull] IDCManager dcManager,
                                     [NotNull] ICertificateManager certificateManager,
                                     [NotNull] ISignaturesManager signaturesManager,
                                     [NotNull] ILetterDCManager letterManager,
                                     [NotNull] ILetterContactManager letterContactManager,
                                     [NotNull] IOrganizationsManager organizationsManager,
                                     [NotNull] INHibernateService hibernateService,
                                     [NotNull] ICryptServiceOld cryptService,
                                     [NotNull] IDocumentExporter documentExporter,
                                     [NotNull] IKELiteApiClientFactory landaNexApiClientFactory)
            : base(dcManager, certificateManager, signaturesManager, cryptService, SignatureTypeChecker.CreateCommon(), documentExporter)
        {
            this.letterManager = letterManager ?? throw new ArgumentNullException(nameof(letterManager));
            this.letterContactManager = letterContactManager ?? throw new ArgumentNullException(nameof(letterContactManager));
            this.organizationsManager = organizationsManager ?? throw new ArgumentNullException(nameof(organizationsManager));
            this.hibernateService = hibernateService ?? throw new ArgumentNullException(nameof(hibernateService));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
        }

        public IDC Receive(Package package,
                           PackageInfo packageInfo,
                           IAccount account)
        {
            // May be null; only the letter branch tolerates that, while the other two branches
            // throw when the circulation is missing.
            LetterDCBase letterDC = letterManager.Find(package.DCId);

            switch (packageInfo.TransactionName)
            {
            case "letter":
                if (letterDC == null)
                    letterDC = CreateDC(account, (LetterPackageInfo)packageInfo, package);
                else
                    UpdateLetterStatusIfNeeded(letterDC, package);
                // Runs for both new and existing circulations, after creation or after the status
                // update.
                UpdateSendTimeIfNull(letterDC, packageInfo);
                break;
            case "confirmation":
                ReceiveConfirmationTransaction(account, packageInfo, package, letterDC);
                break;
            default:
                ReceiveUnknownTransaction(account, packageInfo, package, letterDC);
                break;
            }

            // For a letter transaction this is the created or found circulation; the other
            // branches return the circulation found at the start.
            return letterDC;
        }

        private void UpdateLetterStatusIfNeeded(LetterDCBase letterDCBase, Package package)
        {
            // Only a LetterDC carries a UI status; other LetterDCBase kinds are left untouched.
            LetterDC letterDC = letterDCBase as LetterDC;
            if (letterDC == null) return;

            // The status is taken from the package only while the letter is still not sent, so a
            // later package cannot overwrite a status that is already set.
            if (letterDC.UIStatus != LetterDCStatuses.NotSended) return;

            // The package's DC type is mapped to a letter status, and the circulation is saved
            // right away.
            LetterDCStatus status = LetterConstants.DCSubTypes.ConvertToLetterDCStatus(package.DCType);

            letterDC.SetStatus(status);
            hibernateService.SaveOrUpdate(letterDC);
        }

        private LetterDC CreateDC(IAccount account,
                                  [NotNull] LetterPackageInfo packageInfo,
                                  [NotNull] Package package)
        {
            // The info document is read first because it supplies the organisation id, subject,
            // reply-to id and attachment list used below.
            LetterInfo letterInfo = GetLetterInfo(account, package);
            IOrganization organization = FindOrganization(account, letterInfo);
            IDocumentProxyWithContentType documentProxy = ReceiveDocumentProxy(package, "body", account.Certificate);
            var attachments = GetLetterAttachments(account, package, letterInfo);
            LetterDCStatus status = LetterConstants.DCSubTypes.ConvertToLetterDCStatus(package.DCType);
            LetterContact contact = GetLetterContact(account, packageInfo.CounterPartyId);
            LetterContact replyTo = null;
            LetterContact reply = null;
            // Example: for an OutgoingLetter the counterparty becomes the reply contact and
            // replyTo stays null; for any other DC type it becomes replyTo and reply stays null.
            switch (package.DCType)
            {
            case "OutgoingLetter":
                reply = contact;
                break;
            default:
                replyTo = contact;
                break;
            }

            LetterDC dc = letterManager.CreateLetter(
                package.DCId,
                packageInfo.PackageDateTime,
                status,
                organization,
                replyTo,
                reply,
                letterInfo.ReplyToDCId,
                letterInfo.Subject,
                documentProxy,
                attachments);

            // Uses the IfExists variant with false, whereas the confirmation and
            // unknown-transaction paths call ReceiveDocument with true.
            ReceiveDocumentIfExists(
                dc, package,
                "confirmation",
                (documentContent, contentType) => new LetterConfirmationDocument(dc, documentContent, packageInfo.PackageDateTime),
                account.Certificate,
                false);

            // Signatures are imported only after the letter is created, because they are matched
            // against documents already attached to dc.
            ImportSignatures(package, dc);

            // Receive time is stamped only for letters that are not outgoing, and it uses local
            // time.
            if (package.DCType != "OutgoingLetter")
                dc.ReceiveTime = DateTime.Now;
            hibernateService.SaveOrUpdate(dc);

            return dc;
        }

        private LetterInfo GetLetterInfo(IAccount account, Package package)
        {
            IDocumentProxy letterInfoDocumentProxy = ReceiveDocumentProxy(package, "info", account.Certificate);
            LetterInfoSerializer letterInfoSerializer = new LetterInfoSerializer();
            return letterInfoSerializer.DeSerialize(letterInfoDocumentProxy.Data);
        }

        private System.Collections.Generic.List<IFileDocumentProxy> GetLetterAttachments(IAccount account, Package package, LetterInfo letterInfo)
        {
            // A null attachment list counts as empty; each attachment is received by its id and
            // file name with the account certificate, in list order.
            return (letterInfo.Attachments ?? new AttachmentInfo[0]).Select(attachmentInfo => ReceiveDocumentProxy(package, attachmentInfo.Id, attachmentInfo.FileName, account.Certificate)).ToList();
        }

        [CanBeNull]
        private IOrganization FindOrganization(IAccount account,
                                               LetterInfo letterInfo)
        {
            string innKppInnFlWithSuffix = letterInfo.OrganizationId;
            // A null or empty organisation id falls back to the account's head organisation;
            // otherwise the lookup by that id may return null.
            return string.IsNullOrEmpty(innKppInnFlWithSuffix)
                       ? account.GetHeadOrganization()
                       : organizationsManager.FindOrganizationByInnKppInnFl(innKppInnFlWithSuffix);
        }

        private LetterContact GetLetterContact(IAccount account,
                                               string contactId)
        {
            // The local contact is tried first; only on a miss is the remote API queried and the
            // result stored or matched through GetOrCreateContact.
            var counterParty = letterContactManager.FindByContactId(contactId);
            if (counterParty == null)
            {
                var client = landaNexApiClientFactory.CreateFor(account);
                ControllingUnitDTO srcCounterParty = client.V1.ControllingUnitsClient.Get(contactId);
                counterParty = letterContactManager.GetOrCreateContact(srcCounterParty);
            }
            return counterParty;
        }

        private void ReceiveConfirmationTransaction([NotNull] IAccount account,
                                                    [NotNull] PackageInfo packageInfo,
                                                    [NotNull] Package package,
                                                    [CanBeNull] IDC dc)
        {
            // A confirmation for a circulation not yet in the database is rejected with
            // InvalidOperationException.
            if (dc == null) throw FormatDCNotFoundError(package.DCId, packageInfo.TransactionName);

            ReceiveDocument(dc, package, "confirmation", 
                            (documentContent, contentType) => new LetterConfirmationDocument(dc, documentContent, packageInfo.PackageDateTime), 
                            account.Certificate,
                            true);
        }

        private void ReceiveUnknownTransaction([NotNull] IAccount account,
                                               [NotNull] PackageInfo packageInfo,
                                               [NotNull] Package package,
                                               [CanBeNull] IDC dc)
        {
            if (dc == null) throw FormatDCNotFoundError(package.DCId, packageInfo.TransactionName);

            // Every document in the package is received as an unknown letter document tagged with
            // the transaction name, its content type and the package time.
            foreach (var document in package.GetDocuments())
            {
                ReceiveDocument(dc, package, document, 
                                (documentContent, contentType) => new LetterUnknownDocument(dc, documentContent, contentType, packageInfo.TransactionName, packageInfo.PackageDateTime),
                                account.Certificate,
                                true);
            }
        }

        private void ImportSignatures(Package package, [NotNull] IDC dc)
        {
            // Package documents that did not become documents of dc are skipped, so their
            // signatures are not imported.
            foreach (var packageDocument in package.GetDocuments())
            {
                IDocument document = dc.FindDocument(packageDocument.Id);
                if (document != null)
                    base.ImportSignatures(package, document);
            }
        }

        private static Exception FormatDCNotFoundError(Guid dcId, string transactionName)
        {
            // Returned rather than thrown so that callers throw it themselves; the message names
            // the transaction and the circulation id.
            return new InvalidOperationException(string.Format("При получении транзакции '{0}' соответствующий ДО писем (id='{1}') уже должен присутствовать в БД.", transactionName, dcId));
        }
    }
}
