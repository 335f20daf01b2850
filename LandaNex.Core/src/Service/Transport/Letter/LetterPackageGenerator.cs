/*
 * Builds an outgoing letter package in Format4. The recipient and the owning organization are
 * checked first, and an XML info document describing the letter is added. The letter body and each
 * attachment are then added encrypted, each followed by its own encrypted organization signature.
 * The encryption recipients are the account's certificate plus the inspection certificates found
 * for the recipient contact. Compression is turned off for both the package and the documents. The
 * base class supplies the crypt service, signer and type conversion.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;
using Package = TelnoVik.GARLENOR.Channel.Format4.Package;
using PackageSignature = TelnoVik.GARLENOR.Channel.Format4.PackageSignature;
using PackageDocument = TelnoVik.GARLENOR.Channel.Format4.PackageDocument;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Letter
{
    public class LetterPackageGenerator : PackageFormat4GeneratorBase, ILetterPackageGenerator
    {
        public LetterPackageGenerator([NotNull] ISubjectDetailsCacheService subjectDetailsCacheService, [NotNull] IDocumentSigner documentSigner,
                                      [NotNull] ICertificatesInquirer certificatesInquirer, [NotNull] ICryptServiceFactory cryptServiceFactory,
                                      [NotNull] ICryptographyTypeConverter cryptographyTypeConverter)
            : base(subjectDetailsCacheService, documentSigner, cryptServiceFactory.Create(false), cryptographyTypeConverter)
        {
            // Only this dependency is null-checked here. The rest go straight to the base
            // constructor, and cryptServiceFactory is dereferenced there before this line runs.
            this.certificatesInquirer = certificatesInquirer ?? throw new ArgumentNullException("certificatesInquirer");
        }

        public Package CreateLetterPackage(ILetterDC dc)
        {
            // Both checks run before anything is added, so a letter with no recipient or
            // organization produces no partial package.
            LetterContact recipient = dc.Recipient;
            if (recipient == null)
                throw new InvalidOperationException($"У письма (dcId='{dc.Id}') не задан получатель.");
            IOrganization accountOrganization = dc.AccountOrganization;
            if (accountOrganization == null)
                throw new InvalidOperationException($"Письмо (dcId='{dc.Id}') не привязано ни к какой организации.");

            ILetterDocument letter = dc.LetterDocument;
            // The organization's InnKppInnFl value is what goes into the info document as the
            // organization id.
            LetterInfo letterInfo = CreateLetterInfo(dc, recipient, accountOrganization.InnKppInnFl, letter);

            // The package is identified by the document circulation's Id, which also seeds the
            // info document's id.
            Package package = new Package("OutgoingLetter", dc.Id, "letter");
            // The info document goes in first, ahead of the body and attachments.
            AddInfoDocument(dc, package, letterInfo);
            IAccount account = dc.GetAccount();
            // The recipient list is built once and reused for the body, every attachment and every
            // signature.
            ICertificatesProvider certificatesProvider = GetCertificatesProvider(account, recipient);
            AddDocumentEncryptedWithSignatureEncrypted(package, letter, "body", letter.DocumentContentType(), account.Certificate, certificatesProvider);
            // Attachments are added in array order, each with its own signature. The info document
            // and the body come first.
            foreach (LetterAttachmentDocument attachment in dc.Attachments)
                AddDocumentEncryptedWithSignatureEncrypted(package, attachment, "attachment", attachment.DocumentContentType(), account.Certificate, certificatesProvider);

            return package;
        }

        /// <summary>
        /// Together with the next property, these overrides tell the base class to send every
        /// document uncompressed.
        /// </summary>
        protected override CompressionType CompressionType { get { return CompressionType.None; } }
        protected override bool CompressDocument { get { return false; } }

        private ICertificatesProvider GetCertificatesProvider(IAccount account, [NotNull] ILetterContact recipient)
        {
            // The account's certificate is listed first, so the account's key can decrypt what it
            // sent alongside the inspection recipients.
            var certificates = new System.Collections.Generic.List<Certificate> {account.Certificate};
            // Inspection certificates are looked up for the recipient's contact id and appended
            // after the account's certificate.
            Certificate[] inspectionCryptographyCertificates = certificatesInquirer.GetInspectionCryptographyCertificates(account, recipient.ContactId);
            certificates.AddRange(inspectionCryptographyCertificates);
            return new CertificatesProvider(certificates);
        }

        private LetterInfo CreateLetterInfo(ILetterDC dc, [NotNull] ILetterContact recipient, [NotNull] string accountOrganizationId, [NotNull] ILetterDocument letterDocument)
        {
            return new LetterInfo
                {
                    Contact = recipient.ContactId,
                    OrganizationId = accountOrganizationId,
                    Subject = letterDocument.Topic,
                    ReplyToDCId = letterDocument.ParentLetterId,
                    Attachments = Array.ConvertAll(dc.Attachments, attachment => new AttachmentInfo
                        {
                            Id = attachment.Id,
                            FileName = attachment.FileName,
                        })
                };
        }

        private void AddInfoDocument(ILetterDC dc, [NotNull] Package package, [NotNull] LetterInfo letterInfo)
        {
            LetterInfoSerializer serializer = new LetterInfoSerializer();
            byte[] infoBody = serializer.Serialize(letterInfo);
            // Index 0 is taken by the info document's id, derived from the document circulation's
            // Id.
            Guid infoDocumentId = DocumentIDGenerator.GetDocumentID(dc.Id, 0);
            AddDocument(package, infoDocumentId, infoBody.AsMemoryStream(), "info", DocumentContentTypes.Xml);
        }

        private void AddDocumentEncryptedWithSignatureEncrypted([NotNull] Package package, [NotNull] IDocument document,
                                                                string documentType, DocumentContentType contentType, Certificate certForSign,
                                                                ICertificatesProvider certificatesProvider)
        {
            // The document itself is encrypted to the same certificate set that the signature
            // uses.
            PackageDocument packageDocument = CreatePackageDocumentEncrypted(document, documentType, contentType, certificatesProvider, null);
            package.AddDocument(packageDocument);

            // Every signature in a letter package is added with the Organization signature type.
            PackageSignature packageSignature = CreateDocumentSignatureEncrypted(document, Format4Constants.SignatureTypes.Organization, certForSign, certificatesProvider);
            package.AddSignature(packageSignature);
        }

        private PackageSignature CreateDocumentSignatureEncrypted(IDocument document, SignatureTypeObsolete signatureType, Certificate certForSign, ICertificatesProvider certificatesProvider)
        {
            // Resolves the provider's certificates through the base class's subject details cache.
            // A null list is rejected before signing starts.
            Certificate[] certificates = certificatesProvider.GetCertificates(SubjectDetailsCacheService);
            if(certificates == null) throw new ArgumentNullException(nameof(certificates), "При шифровании подписи необходимо указывать список сертификатов.");
            // Either signs the document with certForSign or reuses a signature the base class
            // already has for it.
            ISignature documentSignature = SignOrGetSignature(document, signatureType, certForSign);
            // The encrypted signature bytes are wrapped with the document's Id, so each signature
            // stays linked to its document inside the package.
            var content = CryptService.Encrypt(CryptographyType, documentSignature.Content, certificates, null);
            return new PackageSignature(document.Id, signatureType.Name, CryptographyTypeConverter.ToEncryptionType(CryptographyType), content.ReadAllBytes());
        }

        private readonly ICertificatesInquirer certificatesInquirer;
    }
}
