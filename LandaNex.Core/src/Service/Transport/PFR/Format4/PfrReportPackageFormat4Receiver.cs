/*
 * Applies incoming format-4 packages to PFR report document circulations (DCs), choosing what to
 * do from the package's transaction type and the document types it holds. A "report" package
 * creates the DC if it is not stored yet. Every other known transaction attaches acknowledgements,
 * protocols, notices and their appendixes to the DC found by the package's DC id. Documents are
 * stored through the base receiver helpers and the DC manager, and signatures are imported or
 * registered from certificate lists. The DC status is then set through the report manager;
 * protocol-based statuses are computed by the status resolver over every protocol document on the
 * DC. Acknowledgement, protocol and Edok-document branches also try to delete stored send-error
 * documents, logging rather than throwing if that fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LandaNex.Common.Tools;
using log4net;
using TelnoVik.Cryptography;
using TelnoVik.Extensions;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4
{
    /// <summary>
    /// Format-4 receiver for PFR report DCs; the base class supplies the DC, certificate and
    /// signature managers and the document receive and import helpers used below.
    /// </summary>
    public class PfrReportPackageFormat4Receiver : PfrPackageFormat4Receiver, IPfrReportPackageFormat4Receiver
    {
        /// <summary>
        /// Finds, creates and sets the status of report DCs; every branch of Receive goes through
        /// it.
        /// </summary>
        private readonly IPFRReportManager                       pfrReportManager;
        /// <summary>
        /// Resolves the sending organization from the account and finds or creates the PFR
        /// inspection named by the report info.
        /// </summary>
        private readonly IPFRSubjectManager                      pfrSubjectManager;
        private readonly IJobManager                             jobManager;
        /// <summary>
        /// Job queue, checked for an existing protocol-receipt job before a new signature-sending
        /// job is queued.
        /// </summary>
        private readonly IJobQueueEditor                         jobQueueEditor;
        /// <summary>
        /// Picks, per DC, the provider of the certificate used to decrypt Edok documents and their
        /// appendixes.
        /// </summary>
        private readonly IEncryptionCertificatesProviderSelector encryptionCertificatesProviderSelector;
        /// <summary>
        /// Picks, per package document type, the service that checks embedded signatures and
        /// returns content with the signatures stripped.
        /// </summary>
        private readonly ISignatureServiceSelector               signatureServiceSelector;
        /// <summary>
        /// Turns the full set of protocol documents on a DC into one report status.
        /// </summary>
        private readonly IPfrDCStatusResolver                    pfrDcStatusResolver;

        public PfrReportPackageFormat4Receiver(
            [NotNull] IDCManager dcManager,
            [NotNull] ICertificateManager certificateManager,
            [NotNull] ISignaturesManager signaturesManager,
            [NotNull] ICryptServiceOld cryptService,
            [NotNull] IPFRReportManager pfrReportManager,
            [NotNull] IPFRSubjectManager pfrSubjectManager,
            [NotNull] IJobManager jobManager,
            [NotNull] IJobQueueEditor jobQueueEditor,
            [NotNull] IDocumentExporter documentExporter,
            [NotNull] IEncryptionCertificatesProviderSelector encryptionCertificatesProviderSelector,
            [NotNull] ISignatureServiceSelector signatureServiceSelector,
            [NotNull] IPfrDCStatusResolver pfrDcStatusResolver)
            : base(
                dcManager,
                certificateManager,
                signaturesManager,
                cryptService,
                documentExporter)
        {
            // Every dependency is required; a null argument fails construction at once instead of
            // failing later inside a receive branch.
            this.pfrReportManager                       = pfrReportManager ?? throw new ArgumentNullException(nameof(pfrReportManager));
            this.pfrSubjectManager                      = pfrSubjectManager ?? throw new ArgumentNullException(nameof(pfrSubjectManager));
            this.jobManager                             = jobManager ?? throw new ArgumentNullException(nameof(jobManager));
            this.jobQueueEditor                         = jobQueueEditor ?? throw new ArgumentNullException(nameof(jobQueueEditor));
            this.encryptionCertificatesProviderSelector = encryptionCertificatesProviderSelector ?? throw new ArgumentNullException(nameof(encryptionCertificatesProviderSelector));
            this.signatureServiceSelector               = signatureServiceSelector ?? throw new ArgumentNullException(nameof(signatureServiceSelector));
            this.pfrDcStatusResolver                    = pfrDcStatusResolver ?? throw new ArgumentNullException(nameof(pfrDcStatusResolver));
        }

        /// <summary>
        /// Looks up the DC by the package's DC id before branching, so the two report branches
        /// reuse an existing DC and every other branch works on the one found. The report checks
        /// run first: a "report" package with a "reportDescription" document takes the first branch
        /// even if it also holds "reportV2". For any transaction type not matched below an
        /// ApplicationException is thrown, so an unrecognised package changes nothing.
        /// </summary>
        public IDC Receive(Package package, PackageInfo packageInfo, IAccount account)
        {
            var pfrReportDC = pfrReportManager.Find(package.DCId);
            // Legacy report: the DC is built only when the lookup found nothing, so receiving the
            // same report again just resets the status to Send and keeps the existing documents.
            if (package.TransactionType == "report" && package.DocumentsExist("reportDescription"))
            {
                if (pfrReportDC == null)
                    pfrReportDC = CreateDC(account, (PFRPackageInfo)packageInfo, package);
                pfrReportManager.SetStatus(pfrReportDC, PFRReportDCStatus.Send);
                UpdateSendTimeIfNull(pfrReportDC, packageInfo);
                return pfrReportDC;
            }

            // Edok report (the "reportV2" document), whose bunches carry embedded signatures that
            // are stripped and checked while the DC is created.
            if (package.TransactionType == "report" && package.DocumentsExist("reportV2"))
            {
                if (pfrReportDC == null)
                    pfrReportDC = CreateDCFromEdokReport(account, (PFRPackageInfo)packageInfo, package);
                pfrReportManager.SetStatus(pfrReportDC, PFRReportDCStatus.Send);
                UpdateSendTimeIfNull(pfrReportDC, packageInfo);
                return pfrReportDC;
            }

            // Send-error and legacy acknowledgement transactions are handled by helpers that also
            // set the DC status themselves.
            if (package.TransactionType == "reportSendError")
                ReceiveSendError(pfrReportDC, package, packageInfo.PackageDateTime);
            else if (package.TransactionType == "reportAcknowledgement" && package.DocumentsExist("reportAcknowledgement"))
                ReceiveAcknowledgement(pfrReportDC, package, packageInfo.PackageDateTime);
            else if (package.TransactionType == "reportAcknowledgement" && package.DocumentsExist("reportAcknowledgementV2"))
            {
                // Edok acknowledgement: the document and any protocol appendixes are stored first,
                // and the DC is then marked Received.
                ReceiveEdokDocumentWithAppendixes(
                    account,
                    pfrReportDC,
                    package,
                    "reportAcknowledgementV2",
                    (documentContent, contentType) => new PFRReportAcknowledgementDocumentV2(pfrReportDC, documentContent, packageInfo.PackageDateTime));
                // The status is set after the documents are stored, so a failure while storing
                // them leaves the previous status in place.
                pfrReportManager.SetStatus(pfrReportDC, PFRReportDCStatus.Received);
            }
            else if (package.TransactionType == "protocol")
                ReceiveProtocol(pfrReportDC, package, packageInfo.PackageDateTime);
            else if (package.TransactionType == "protocolReceipt")
                ReceiveProtocolReceipt(pfrReportDC, package);
            else if (package.TransactionType == "protocolPositive")
            {
                ReceiveEdokDocumentWithAppendixes(
                    account,
                    pfrReportDC,
                    package,
                    "protocolCheck",
                    (documentContent, contentType) => new PFRReportProtocolCheckDocument(pfrReportDC, documentContent, packageInfo.PackageDateTime));
                // The status is recomputed from all protocol documents on the DC rather than taken
                // from the transaction type alone.
                SetDCStatusByProtocol(pfrReportDC);
            }
            else if (package.TransactionType == "protocolSuppositive")
            {
                ReceiveEdokDocumentWithAppendixes(
                    account,
                    pfrReportDC,
                    package,
                    "protocolRefinementNotice",
                    (documentContent, contentType) => new PFRReportProtocolRefinementNoticeDocument(pfrReportDC, documentContent, packageInfo.PackageDateTime));
                // The refinement notice goes through the same Edok path as the positive protocol;
                // only the document type and document class differ.
                SetDCStatusByProtocol(pfrReportDC);
            }
            else if (package.TransactionType == "protocolProviderReceipt")
            {
                ReceiveEdokDocumentWithAppendixes(
                    account,
                    pfrReportDC,
                    package,
                    "protocolRefinementNoticeReceipt",
                    (documentContent, contentType) => new PFRReportProtocolRefinementNoticeReceiptDocument(pfrReportDC, documentContent, packageInfo.PackageDateTime));
                // The status is recomputed here as well, from every protocol document on the DC.
                SetDCStatusByProtocol(pfrReportDC);
            }
            else if (package.TransactionType == "declineNotice")
            {
                ReceiveEdokDocumentWithAppendixes(
                    account,
                    pfrReportDC,
                    package,
                    "declineNotice",
                    (documentContent, contentType) => new PFRReportDeclineNoticeDocument(pfrReportDC, documentContent, packageInfo.PackageDateTime));
                // A decline notice also updates the status through the resolver over the stored
                // protocol documents.
                SetDCStatusByProtocol(pfrReportDC);
            }
            else
                throw new ApplicationException("Неизвестная транзакция " + package.TransactionType);
            // For every non-report branch this is the DC from the initial lookup.
            return pfrReportDC;
        }

        /// <summary>
        /// Builds the DC from a legacy report package. The signed description is read with the
        /// chief certificate. The unsigned "info" document lists the bunches, attachments and full
        /// bunch set to read. The DC is created before signatures are imported, because the import
        /// needs the stored documents by id.
        /// </summary>
        private PFRReportDC CreateDC(IAccount account, PFRPackageInfo packageInfo, Package package)
        {
            var organization = pfrSubjectManager.FindPfrOrganization(account, packageInfo.GetOrganizationId());

            // Read with the organization's chief certificate; the description supplies the send
            // time and the organization registration number.
            var reportDescriptionProxy     = ReceiveDocumentProxy(package, "reportDescription", organization.ChiefX509Certificate);
            var reportDescription          = new PFRReportDescriptionSerializer().DeSerialize(reportDescriptionProxy.Data, null);
            // The info document is read without a certificate.
            var infoProxy                  = ReceiveDocumentProxy(package, "info", (Certificate)null);
            var reportInfo                 = new PFRReportInfoSerializer().DeSerialize(infoProxy.Data, null);

            var documentProxies = new List<IDocumentProxy>();
            // Each described bunch is read by document id and file name into the list handed to
            // the DC manager's create call.
            foreach (var descr in reportInfo.BunchesDescriptions)
            {
                var proxy = ReceiveDocumentProxy(package, descr.DocumentId, descr.FileName, organization.ChiefX509Certificate);
                documentProxies.Add(proxy);
            }
            var attachmentProxies     = new List<IFileDocumentProxy>();
            var reportAttachmentsDescrs = reportInfo.ReportAttachmentsDescriptions;
            // Attachment descriptions are optional; when absent, the DC is created with an empty
            // attachment list.
            if (reportAttachmentsDescrs != null)
            {
                foreach (var attachmentDescr in reportAttachmentsDescrs)
                {
                    var attachment = ReceiveDocumentProxy(package, attachmentDescr.DocumentId, attachmentDescr.FileName, organization.ChiefX509Certificate);
                    attachmentProxies.Add(attachment);
                }
            }

            // Legacy reports take the send time from the description itself, converted to UTC, not
            // from the package time.
            var sendDateTime = reportDescription.SendDateTime.ToUniversalTime();
            var allBunches   = new List<FullBunchDescription>();
            // Null entries in the full bunch list are skipped, so a list of three with one null
            // yields two FullBunchDescription items.
            if (reportInfo.AllBunchesDescriptions != null)
                allBunches.AddRange(
                    reportInfo.AllBunchesDescriptions
                              .Where(bunchDescription => bunchDescription != null)
                              .Select(
                                  bunchDescription => new FullBunchDescription(
                                      reportInfo,
                                      bunchDescription))
                              .ToList());
            var dc = pfrReportManager.Create(package.DCId, sendDateTime, documentProxies, attachmentProxies, allBunches);
            // The description document is added after creation and carries the same UTC send time
            // as the DC.
            pfrReportManager.AddDescriptionDocument(dc, reportDescriptionProxy, sendDateTime);
            // The inspection comes from the PFR code in the report info and is created if it does
            // not exist yet.
            var inspection = pfrSubjectManager.FindOrCreatePfrInspection(reportInfo.PfrCode);
            pfrReportManager.AssignSubjects(dc, organization, inspection);
            AssignRegNumber(dc, reportDescription.OrganizationRegistrationNumber);
            // Signatures are imported for every package document except "info", which is read
            // without a certificate and has no document here to attach them to.
            foreach (var documentProxy in package.GetDocuments())
            {
                if (documentProxy.Type == "info")
                    continue;
                // The empty type array is passed unchanged to the base helper's "safely" import,
                // for each document found by its package id.
                ImportSignaturesSafely(package, dc.GetDocument(documentProxy.Id), new SignatureType[0]);
            }
            return dc;
        }

        /// <summary>
        /// Builds the DC from an Edok ("reportV2") package. Bunch contents are checked by the
        /// signature service chosen for each document type and stored with the signatures removed.
        /// The certificates found are then recorded as chief signatures once the DC exists. The
        /// registration number comes from the report info, and the send time comes from the
        /// package.
        /// </summary>
        private PFRReportDC CreateDCFromEdokReport(IAccount account, PFRPackageInfo packageInfo, Package package)
        {
            var organization = pfrSubjectManager.FindPfrOrganization(account, packageInfo.GetOrganizationId());
            var certificate  = organization.ChiefX509Certificate;

            var infoProxy = ReceiveDocumentProxy(package, "info", (Certificate)null);
            var reportInfo = new PFRReportInfoSerializer().DeSerialize(infoProxy.Data, null);

            var documentProxies = new List<IDocumentProxy>();
            // Keeps each original signed proxy paired with its check result, because signatures
            // can only be added after the DC and its documents are created.
            var documentsRecievingResult = new List<Tuple<IDocumentProxy, SignaturesCheckingResult>>();
            foreach (var descr in reportInfo.BunchesDescriptions)
            {
                var packageDocument = package.GetPackageDocument(descr.DocumentId);
                var documentProxy = CreateDocumentProxy(package, packageDocument, certificate);
                // The service is chosen by the package document type, so different document types
                // may be checked differently.
                var signaturesCheckingResult = signatureServiceSelector.SelectFor(packageDocument.Type).CheckSignatures(
                    new SignaturesCheckingData
                    {
                        ContentToCheck = documentProxy.Data
                    });
                var contentType  = ContentTypeConverter.GetContentTypeFromString(packageDocument.ContentType);
                // The stored bunch gets the content without the signature and the content type
                // declared in the package.
                var newDocumentProxy = DocumentProxyFactory.Create(packageDocument.Id, signaturesCheckingResult.ContentWithoutSignature, contentType);
                documentProxies.Add(newDocumentProxy);
                documentsRecievingResult.Add(new Tuple<IDocumentProxy, SignaturesCheckingResult>(documentProxy, signaturesCheckingResult));
            }
            
            var attachmentProxies  = new List<IFileDocumentProxy>();
            var reportAttachmentsDescrs = reportInfo.ReportAttachmentsDescriptions;
            // Attachments are read the same way as in the legacy path, with the chief certificate.
            if (reportAttachmentsDescrs != null)
            {
                foreach (var attachmentDescr in reportAttachmentsDescrs)
                {
                    var attachment = ReceiveDocumentProxy(package, attachmentDescr.DocumentId, attachmentDescr.FileName, certificate);
                    attachmentProxies.Add(attachment);
                }
            }

            // The package date time is used as given, with no UTC conversion as in the legacy
            // path.
            var sendDateTime = packageInfo.PackageDateTime;
            var allBunches   = new List<FullBunchDescription>();
            if (reportInfo.AllBunchesDescriptions != null)
                allBunches.AddRange(
                    reportInfo.AllBunchesDescriptions
                              .Where(bunchDescription => bunchDescription != null)
                              .Select(
                                  bunchDescription => new FullBunchDescription(
                                      reportInfo,
                                      bunchDescription))
                              .ToList());
            var dc = pfrReportManager.Create(package.DCId, sendDateTime, documentProxies, attachmentProxies, allBunches);
            var inspection = pfrSubjectManager.FindOrCreatePfrInspection(reportInfo.PfrCode);
            pfrReportManager.AssignSubjects(dc, organization, inspection);
            // The registration number comes from the report info, since this package has no report
            // description document.
            AssignRegNumber(dc, reportInfo.RegNumber);
            // Attachment signatures are imported with the non-"safe" helper, unlike the legacy
            // path.
            foreach (var packageDocument in package.GetDocuments("reportAttachment"))
                ImportSignatures(package, dc.GetDocument(packageDocument.Id));
            // For each bunch, every certificate found in its signature is added if not already
            // known and linked to the stored document as a chief signature.
            foreach (var result in documentsRecievingResult)
            {
                foreach (var c in result.Item2.Certificates)
                {
                    var newCert = CertificateManager.AddCertificateIfNotExists(c, false);
                    // The signature is recorded against the original signed content, while the
                    // document itself holds the stripped content.
                    SignaturesManager.AddSignatureIfNotExists(dc.GetDocument(result.Item1.Id), newCert, SignatureTypes.Chief, result.Item1.Content);
                }
            }
            return dc;
        }

        /// <summary>
        /// Stores the "dcLastError" document without a certificate and with signature import off,
        /// then marks the DC SendError. An acknowledgement or protocol received later removes these
        /// documents again.
        /// </summary>
        private void ReceiveSendError(PFRReportDC dc, Package package, DateTime packageDateTime)
        {
            ReceiveDocument(dc, package, "dcLastError", (documentContent, contentType) => new PFRSendErrorDocument(dc, documentContent, packageDateTime), null, false);
            pfrReportManager.SetStatus(dc, PFRReportDCStatus.SendError);
        }

        /// <summary>
        /// Legacy acknowledgement: stored with the chief certificate and signature import on, the
        /// DC is marked Received, and any earlier send-error documents are removed.
        /// </summary>
        private void ReceiveAcknowledgement(
            PFRReportDC dc,
            Package package,
            DateTime packageDateTime)
        {
            ReceiveDocument(
                dc,
                package,
                "reportAcknowledgement",
                (documentContent, contentType) => new PFRReportAcknowledgementDocument(dc, documentContent, packageDateTime),
                dc.PfrOrganization.ChiefX509Certificate,
                true);
            pfrReportManager.SetStatus(dc, PFRReportDCStatus.Received);
            TryRemovePFRSendErrorDocuments(dc);
        }

        /// <summary>
        /// Stores the legacy protocol and its appendixes, imports bunch signatures, recomputes the
        /// status and clears send errors. It then queues a job to send the protocol signature back,
        /// unless that step is already done or pending.
        /// </summary>
        private void ReceiveProtocol(PFRReportDC dc, Package package, DateTime packageDateTime)
        {
            var pfrOrganization = dc.PfrOrganization;

            var protocolDocument = ReceiveDocument(
                dc,
                package,
                "protocol",
                (documentContent, contentType) => new PFRReportProtocolDocument(dc, documentContent, packageDateTime),
                dc.PfrOrganization.ChiefX509Certificate,
                true);
            // Appendixes are linked to the protocol just stored, which their file names are
            // derived from.
            ReceiveProtocolAppendixes(dc, package, protocolDocument, pfrOrganization.ChiefX509Certificate, importSignatures: true);
            // Each bunch of the DC gets any signatures the protocol package carries for it.
            dc.GetBunches().ForEach(bunch => ImportSignaturesSafely(package, bunch));
            SetDCStatusByProtocol(dc);
            TryRemovePFRSendErrorDocuments(dc);
            // A chief signature already on the protocol means it was signed on this side, so no
            // signing job is needed.
            if (protocolDocument != null && protocolDocument.Signatures.Any(s => s.SignatureTypeObsolete.Equals(SignatureTypes.Chief)))
                return;

            const string transactionType = "protocolReceipt";
            // Skips queuing when a job with the "protocolReceipt" transaction type for this DC is
            // already queued, so receiving the same protocol twice does not add a second job.
            var requestPackageJobAlreadyExists = RequestPackageJobUtility.ContainsRequestPackageJob(jobQueueEditor, dc.Id, transactionType);
            if (requestPackageJobAlreadyExists)
                return;

            var sendProtocolSignatureJob = new SendPFRProtocolSignatureJob(dc, jobManager, protocolDocument.Id);
            jobQueueEditor.AddJob(sendProtocolSignatureJob);
        }

        /// <summary>
        /// Leaves the status unchanged when the DC has no protocol documents. Otherwise the
        /// resolver computes it over all of them, so one new protocol can change the status along
        /// with the earlier ones.
        /// </summary>
        private void SetDCStatusByProtocol(PFRReportDC dc)
        {
            var protocolDocuments = dc.FindDocuments<IPFRReportProtocolDocument>();
            if (protocolDocuments.Count > 0)
                pfrReportManager.SetStatus(dc, pfrDcStatusResolver.GetStatus(protocolDocuments));
        }

        /// <summary>
        /// Receipt of a protocol sent back: chief signatures in the package are imported onto every
        /// stored protocol and protocol appendix. No document is added and the status does not
        /// change.
        /// </summary>
        private void ReceiveProtocolReceipt(IPFRReportDC dc, Package package)
        {
            dc.GetProtocols().ForEach(protocolDocument => ImportSignaturesSafely(package, protocolDocument, SignatureTypes.Chief));
            dc.GetProtocolAppendixes().ForEach(appendixDocument => ImportSignaturesSafely(package, appendixDocument, SignatureTypes.Chief));
        }

        /// <summary>
        /// Stores each "protocolAppendix" package document as an appendix of the given protocol.
        /// The content is read through the base helper with the given certificate, and signatures
        /// are imported only when asked.
        /// </summary>
        private void ReceiveProtocolAppendixes(
            [NotNull] IDC dc,
            [NotNull] Package package,
            [CanBeNull] IPFRReportBPIProtocolDocument protocolDocument,
            [CanBeNull] Certificate certificate,
            bool importSignatures)
        {
            // Deferred so the base receive helper decides when the document is actually stored.
            Func<PackageDocument, PFRReportProtocolAppendixDocument> saveDocument = packageDocument =>
            {
                var documentProxy = DocumentProxyFactory.Create(
                    packageDocument.Id,
                    GetContent(package, packageDocument, certificate));
                var assumedContentType = ContentTypeConverter.GetContentTypeFromString(packageDocument.ContentType);

                Func<IDocumentContent, PFRReportProtocolAppendixDocument> createDocument = content =>
                {
                    var provider = new PFRReportProtocolAppendixInfoProvider();
                    // File name and content type come from the provider's "safely" methods, using
                    // the package document id, the protocol (which may be null) and the declared
                    // type; the content is checked only for the type.
                    var filename = provider.GetFilenameSafely(packageDocument.Id, protocolDocument, assumedContentType);
                    var contentType = provider.GetContentTypeSafely(assumedContentType, filename, content);
                    return new PFRReportProtocolAppendixDocument(
                        dc,
                        content,
                        contentType,
                        DateTime.UtcNow,
                        protocolDocument,
                        filename);
                };
                return DCManager.AddDocument(documentProxy, createDocument);
            };
            package.GetDocuments("protocolAppendix")
                   .ForEach(packageDocument => ReceiveDocument(dc, package, packageDocument, () => saveDocument(packageDocument), importSignatures));
        }

        /// <summary>
        /// Stores the main Edok document of the given type, then each "protocolAppendix" package
        /// document linked to it with its create time. Appendixes are decrypted with the
        /// certificate chosen for the account and DC, and their signatures are not imported.
        /// Send-error documents are then removed.
        /// </summary>
        private void ReceiveEdokDocumentWithAppendixes(
            IAccount account,
            IPFRReportDC dc,
            Package package,
            string documentType,
            CreateDocument<Document> createDocument)
        {
            // The main document must be stored first because every appendix refers to it.
            var document = ReceiveEdokDocument(account, dc, package, package.GetPackageDocument(documentType), createDocument);
            var certificate = encryptionCertificatesProviderSelector.SelectFor(dc).GetDecryptionCryptographyCertificate(account, dc);
            foreach (var packageDocument in package.GetDocuments("protocolAppendix"))
            {
                ReceiveDocument(
                    dc,
                    package,
                    packageDocument,
                    (content, type) => new PFRReportProtocolAppendixDocument(dc, content, type, document.CreateTime, document),
                    certificate,
                    false);
            }

            TryRemovePFRSendErrorDocuments(dc);
        }

        /// <summary>
        /// Decrypts one Edok document with the certificate selected for the DC, checks and strips
        /// its embedded signatures, and stores the stripped content with the declared content type.
        /// Each certificate found is registered and linked to the stored document as an Inspection
        /// signature over the original signed content.
        /// </summary>
        private IDocument ReceiveEdokDocument(
            IAccount account,
            IPFRReportDC dc,
            Package package,
            PackageDocument packageDocument,
            CreateDocument<Document> createDocument)
        {
            var certificate = encryptionCertificatesProviderSelector.SelectFor(dc).GetDecryptionCryptographyCertificate(account, dc);
            var documentProxy = CreateDocumentProxy(package, packageDocument, certificate);
            // Signatures are checked before storing, because the stored content is the stripped
            // content from this result.
            var signaturesCheckingResult = signatureServiceSelector.SelectFor(packageDocument.Type).CheckSignatures(
                new SignaturesCheckingData
                {
                    ContentToCheck = documentProxy.Data
                });
            // Base signature import is off; signatures are added from the check result below.
            var document = ReceiveDocument(dc,
                                           package,
                                           packageDocument,
                                           () =>
                                           {
                                               var contentType  = ContentTypeConverter.GetContentTypeFromString(packageDocument.ContentType);
                                               var documentProxyWithContentType = DocumentProxyFactory.Create(packageDocument.Id, signaturesCheckingResult.ContentWithoutSignature, contentType);
                                               // The content type passed to the caller's factory is
                                               // the one parsed from the package document, not
                                               // detected from the content.
                                               return DCManager.AddDocument(documentProxyWithContentType, content => createDocument.Invoke(content, documentProxyWithContentType.ContentType));
                                           },
                                           false);
            // Certificates already known are reused instead of added again, and a signature is
            // added only if it does not exist yet.
            foreach (var c in signaturesCheckingResult.Certificates)
            {
                var newCert = CertificateManager.AddCertificateIfNotExists(c, false);
                SignaturesManager.AddSignatureIfNotExists(document, newCert, SignatureTypes.Inspection, documentProxy.Content);
            }
            return document;
        }

        /// <summary>
        /// Deletes every send-error document of the DC. A failure is logged with the account
        /// identifiers, organization and DC id, and is not rethrown, so the receive that called it
        /// still completes.
        /// </summary>
        private void TryRemovePFRSendErrorDocuments(IPFRReportDC dc)
        {
            try
            {
                DCManager.RemoveDocuments<PFRSendErrorDocument>(dc);
            }
            catch (Exception e)
            {
                var account = dc.Account;
                var organizationId = dc.PfrOrganization.OrganizationId;
                var calledFrom = string.Format("PortalUserId='{0}', AbonentId='{1}', UserId='{2}', OrganizationId='{3}', DCId='{4}'",
                                                account?.PortalUserId,
                                                account?.AbonentId,
                                                account?.UserId,
                                                organizationId,
                                                dc.Id);
                log.Error("Ошибка при попытке удалить сообщения об ошибке отправки пачки ПФР из БД. " + calledFrom, e);
            }
        }
        /// <summary>
        /// Static logger shared by all instances; only the send-error cleanup writes to it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("");
    }
}
