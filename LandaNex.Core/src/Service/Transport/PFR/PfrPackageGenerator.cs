/*
 * Builds transport packages for a PFR report document circulation. One package carries the report
 * bunches, the attachments and a newly generated report description; the other carries a protocol
 * receipt with its appendixes. Each document becomes a SignedDocument, and its entry is added to
 * the package before its signature. Report documents go through the injected signed-document
 * generator with PKZip and GostCipher, using the inspection and organization certificates. Receipt
 * documents get no compression or encryption and are only signed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.DocumentDescriptions;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using System.Linq;
using System.Xml.Serialization;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR
{
    public class PfrPackageGenerator : IPfrPackageGenerator
    {
        /// <summary>
        /// Each of the six dependencies is required. A null one throws an ArgumentNullException
        /// that names it.
        /// </summary>
        public PfrPackageGenerator([NotNull] ISignCertificateProvider<IPFRReportDC> signCertificateProvider,
                                   [NotNull] ISubjectDetailsCacheService subjectDetailsCacheService,
                                   [NotNull] ISignedDocumentGenerator signedDocumentGenerator,
                                   [NotNull] IDCManager dcManager,
                                   [NotNull] IExternPackageSignatureGenerator signatureGenerator,
                                   [NotNull] IPfrReportDocumentDescriptionBuilder reportDocumentDescriptionBuilder)
        {
            if (signCertificateProvider == null)
                throw new ArgumentNullException("signCertificateProvider");
            if (subjectDetailsCacheService == null)
                throw new ArgumentNullException("subjectDetailsCacheService");
            if (signedDocumentGenerator == null)
                throw new ArgumentNullException("signedDocumentGenerator");
            if (dcManager == null)
                throw new ArgumentNullException("dcManager");
            if (signatureGenerator == null)
                throw new ArgumentNullException("signatureGenerator");
            if (reportDocumentDescriptionBuilder == null)
                throw new ArgumentNullException("reportDocumentDescriptionBuilder");
            this.signCertificateProvider = signCertificateProvider;
            this.subjectDetailsCacheService = subjectDetailsCacheService;
            this.signedDocumentGenerator = signedDocumentGenerator;
            this.dcManager = dcManager;
            this.signatureGenerator = signatureGenerator;
            this.reportDocumentDescriptionBuilder = reportDocumentDescriptionBuilder;
        }

        /// <summary>
        /// Produces the package for the urn:transaction:pfr-report transaction, keyed by the DC id.
        /// The entries end up in this order: bunches, attachments, description.
        /// </summary>
        public ExternPackage CreateReportPackage(IPFRReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");
            var transportPackage = new ExternPackage(ExternDocFlowEnum.EdoServPfr,
                                                     dc.Id,
                                                     "urn:transaction:pfr-report");
            // This runs first, so a DC without a PFR inspection fails here before the organization
            // certificate is requested.
            var inspectionCertificates = GetPfrInspectionCertificates(dc);
            var organizationCertificate = signCertificateProvider.GetCertificate(dc.GetAccount(),
                                                                                 dc);
            // The organization's certificate is appended to the inspection certificates. For
            // example, two inspection certificates give a three-element array with the
            // organization's certificate last. The same array, with the organization certificate
            // as signer, is used for every document in the package.
            var encryptCertificates = inspectionCertificates.Concat(new[] {organizationCertificate}).ToArray();
            var signCertificate = organizationCertificate;
            var signatureInfo = PfrExternSignatureConstants.Chief;
            // Select is deferred, so the bunches and attachments are signed only when
            // AddSignedDocuments enumerates them below. As a result, the description document is
            // created, stored through dcManager and signed before any of them.
            var reportXmlDocuments = dc.GetBunches()
                    .Select(doc => CreateSignedDocument(doc,
                                                        encryptCertificates,
                                                        signCertificate,
                                                        signatureInfo,
                                                        "urn:document:pfr-report",
                                                        reportDocumentDescriptionBuilder.BuildFor(doc)));
            var attachmentDocuments = dc.GetAttachments()
                    .Select(doc => CreateSignedDocument(doc,
                                                        encryptCertificates,
                                                        signCertificate,
                                                        signatureInfo,
                                                        "urn:document:pfr-report-attachment"));
            var reportDescriptionDocument = GenerateReportDescription(dc, encryptCertificates, signCertificate, signatureInfo);
            AddSignedDocuments(transportPackage, reportXmlDocuments);
            AddSignedDocuments(transportPackage, attachmentDocuments);
            AddSignedDocument(transportPackage, reportDescriptionDocument);
            return transportPackage;
        }

        /// <summary>
        /// Produces the urn:transaction:pfr-report-protocol-receipt package for one protocol: the
        /// protocol document first, then each of its appendix documents. All of them are signed as
        /// Chief with the organization certificate.
        /// </summary>
        public ExternPackage CreateProtocolReceiptPackage(IPFRReportDC dc,
                                                          Guid protocolId)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");
            var signatureInfo = PfrExternSignatureConstants.Chief;
            var transportPackage = new ExternPackage(ExternDocFlowEnum.EdoServPfr,
                                                     dc.Id,
                                                     "urn:transaction:pfr-report-protocol-receipt");
            var document = dc.GetDocument(protocolId);
            var organizationPfrCertificate = signCertificateProvider.GetCertificate(dc.GetAccount(),
                                                                                    dc);
            AddSignedDocument(transportPackage, CreateSignedDocument(document,
                                                                     signatureInfo,
                                                                     "urn:document:pfr-report-protocol",
                                                                     organizationPfrCertificate));
            // Appendixes are matched by the id of their parent document, and one with no parent is
            // skipped. The filter runs lazily, while AddSignedDocuments enumerates it.
            var appendixes = dc.GetDocuments<IPFRReportProtocolAppendixDocument>()
                    .Where(t => t.ParentDocument != null && t.ParentDocument.Id == protocolId);
            AddSignedDocuments(transportPackage, appendixes.Select(appendixDocument => CreateSignedDocument(appendixDocument,
                                                                                                             signatureInfo,
                                                                                                             "urn:document:pfr-report-protocol-appendix",
                                                                                                             organizationPfrCertificate)));
            return transportPackage;
        }

        /// <summary>
        /// Serializes a PFRReportDescription of the DC to XML and stores it through dcManager as a
        /// new PFRReportDescriptionDocument built from the content proxy. It is then signed and
        /// encrypted like the other report documents.
        /// </summary>
        private SignedDocument GenerateReportDescription(IPFRReportDC dc,
                                                         Certificate[] encryptCertificates,
                                                         Certificate signCertificate,
                                                         ExternSignatureInfo signatureInfo)
        {
            // A single timestamp is taken so the serialized description and the stored document
            // agree. The description gets the local time, and the document gets the same instant
            // converted to UTC.
            var dateTime = DateTime.Now;
            var descriptionDocument = new PFRReportDescription(dc, dateTime);
            var content = CreateDescriptionContentFor(descriptionDocument);
            var document = dcManager.AddDocument(DocumentProxyFactory.Create(content),
                                                 contentProxy => new PFRReportDescriptionDocument(dc,
                                                                                                  contentProxy,
                                                                                                  dateTime.ToUniversalTime()));
            return CreateSignedDocument(document,
                                        encryptCertificates,
                                        signCertificate,
                                        signatureInfo,
                                        "urn:document:pfr-report-description");
        }

        /// <summary>
        /// The report variant always uses PKZip and GostCipher. documentDescription stays null
        /// unless the caller passes one, and in this class only bunches do.
        /// </summary>
        private SignedDocument CreateSignedDocument(IDocument document,
                                                    Certificate[] encryptCertificates,
                                                    Certificate signCertificate,
                                                    ExternSignatureInfo signatureInfo,
                                                    string documentType,
                                                    DocumentDescription documentDescription = null)
        {
            return signedDocumentGenerator.CreateSignedDocument(document,
                                                               encryptCertificates,
                                                               signCertificate,
                                                               signatureInfo,
                                                               documentType,
                                                               ExternCompressionEnum.PKZip,
                                                               ExternEncryptionEnum.GostCipher,
                                                               documentDescription);
        }

        /// <summary>
        /// Receipt-package variant: the transport entry carries no description and no
        /// compression or encryption; the signature is made over the document itself.
        /// </summary>
        private SignedDocument CreateSignedDocument(IDocument document,
                                                    ExternSignatureInfo signatureInfo,
                                                    string documentType,
                                                    Certificate signCertificate)
        {
            // The entry reuses the document's own id, and its content type is fixed to
            // application/xml for the protocol and appendix documents.
            var transportDocument = new ExternPackageDocument(document.Id,
                                                              documentType,
                                                              null,
                                                              "application/xml",
                                                              ExternCompressionEnum.None,
                                                              ExternEncryptionEnum.None);
            // The signature is requested with GostCipher even though the transport entry itself is
            // not encrypted.
            var signature = signatureGenerator.CreateSignature(document,
                                                               signatureInfo,
                                                               signCertificate,
                                                               ExternEncryptionEnum.GostCipher);
            return new SignedDocument(transportDocument,
                                      signature);
        }

        private void AddSignedDocuments(ExternPackage package,
                                        IEnumerable<SignedDocument> signedDocuments)
        {
            // Enumerating here is what runs any deferred Select or Where the caller passed in, so
            // signing happens document by document in this loop.
            foreach (var signedDocument in signedDocuments)
                AddSignedDocument(package, signedDocument);
        }

        private void AddSignedDocument(ExternPackage package,
                                       SignedDocument signedDocument)
        {
            package.AddDocument(signedDocument.Document);
            package.AddSignature(signedDocument.Signature);
        }

        /// <summary>
        /// Serializes with an XmlSerializer built for the object's runtime type. The stream's Data
        /// is returned while the stream is still open, before the using block disposes it.
        /// </summary>
        private byte[] CreateDescriptionContentFor(PFRReportDescription descriptionDocument)
        {
            using (var stream = new BinaryData())
            {
                var descriptionSerializer = new XmlSerializer(descriptionDocument.GetType());
                descriptionSerializer.Serialize(stream, descriptionDocument);
                return stream.Data;
            }
        }

        /// <summary>
        /// Throws ApplicationException when the DC has no PFR inspection. Otherwise the
        /// inspection's certificates are resolved through the subject details cache service.
        /// </summary>
        private Certificate[] GetPfrInspectionCertificates(IPFRReportDC dc)
        {
            if (dc.PfrInspection == null)
                throw new ApplicationException("У документооборота не задана инспекция ПФР.");
            return dc.PfrInspection.GetCertificates(subjectDetailsCacheService);
        }
        private readonly ISignedDocumentGenerator signedDocumentGenerator;
        private readonly IExternPackageSignatureGenerator signatureGenerator;
        private readonly IDCManager dcManager;
        private readonly ISignCertificateProvider<IPFRReportDC> signCertificateProvider;
        private readonly ISubjectDetailsCacheService subjectDetailsCacheService;
        private readonly IPfrReportDocumentDescriptionBuilder reportDocumentDescriptionBuilder;
    }
}
