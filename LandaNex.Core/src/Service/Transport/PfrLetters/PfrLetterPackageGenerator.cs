/*
 * Builds the outgoing transport packages for a letter between an organization and a PFR
 * inspection, and the package for its acknowledgement. CreateLetterPackage gathers several
 * documents into one package. The body and attachments are compressed and encrypted for the
 * organization and inspection. A generated letter description is stored through NHibernate and
 * then compressed. An unencrypted info document and a compressed transportInfo document complete
 * it. Every document except info gets a chief signature. CreateLetterAcknowledgementPackage stores
 * a new acknowledgement document first, then wraps it encrypted and signed. Compression,
 * encryption and document signing come from the base class, while the transport info is signed
 * directly by the sign service built in the constructor.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PfrLetters
{
    public class PfrLetterPackageGenerator : PfrPackageFormat4GeneratorBase, IPfrLetterPackageGenerator
    {
        public PfrLetterPackageGenerator(
            IPFRReportManager pfrReportManager,
            [NotNull] ISubjectDetailsCacheService subjectDetailsCacheService,
            [NotNull] IDocumentSigner documentSigner,
            [NotNull] ICryptServiceFactory cryptServiceFactory,
            [NotNull] ICryptographyTypeConverter cryptographyTypeConverter,
            [NotNull] INHibernateService nHibernateService,
            [NotNull] ITrustworthySignCryptServiceFactory signCryptServiceFactory)
            : base(pfrReportManager, subjectDetailsCacheService, documentSigner, cryptServiceFactory.Create(false), cryptographyTypeConverter)
        {
            this.nHibernateService = nHibernateService ?? throw new System.ArgumentNullException(nameof(nHibernateService));
            // The sign service is built once per generator with the same false argument the base
            // crypt service gets, and is used only to sign the transport info.
            this.signCryptService = signCryptServiceFactory.Create(false);
        }

        public Package CreateLetterPackage(IPfrLetterDC dc)
        {
            // The transaction type "letter" is the value the receiver branches on, and the package
            // is keyed by the letter's DC id.
            var package = new Package("OrganizationToPFRLetter", dc.Id, "letter");
            var letterDocument = dc.LetterDocument;
            // The body is always sent as Plain1251 text, encrypted for both the organization and
            // the inspection.
            var letterDocumentPackageDocument = CreatePackageDocumentCompressedAndEncrypted(letterDocument, "body", DocumentContentTypes.Plain1251, dc.PfrOrganization, dc.PfrInspection);
            package.AddDocument(letterDocumentPackageDocument);
            package.AddSignature(CreateDocumentSignature(letterDocument, chief, letterDocument.DC.GetAccount().Certificate));

            // Each attachment adds one document and one signature, keeping its own converted
            // content type; an empty attachment list adds nothing here.
            foreach (var attachment in dc.Attachments)
            {
                var package1 = CreatePackageDocumentCompressedAndEncrypted(attachment, "attachment", ContentTypeConverter.ToDocumentContentType(attachment.ContentType), dc.PfrOrganization, dc.PfrInspection);
                package.AddDocument(package1);
                package.AddSignature(CreateDocumentSignature(attachment, chief, attachment.DC.GetAccount().Certificate));
            }

            // The description is built from the letter, serialized into new content under a fresh
            // Guid and time-stamped in UTC.
            var letterDescription = PfrLetterServiceDocumentFactory.CreateLetterDescription(dc);
            var letterDescriptionDC = new DocumentContent(System.Guid.NewGuid(), new PfrLetterDescriptionSerializer().Serialize(letterDescription));
            var letterDescriptionDocument = new PfrLetterDescriptionDocument(dc, letterDescriptionDC, System.DateTime.UtcNow);
            // Both the document and its content info are saved before packaging, so the stored
            // copy matches what is sent.
            nHibernateService.Save(letterDescriptionDocument);
            nHibernateService.Save(letterDescriptionDC.ToDocumentContentInfo());
            // Unlike the body, the description is only compressed, not encrypted.
            var letterDescriptionPackageDocument = PackageDocument.CreateCompressed(
                letterDescriptionDocument.Id,
                "letterDescription",
                DocumentContentTypes.Xml.Name,
                letterDescriptionDocument.GetContent().AsBinaryData(),
                CompressionType);
            package.AddDocument(letterDescriptionPackageDocument);
            package.AddSignature(CreateDocumentSignature(letterDescriptionDocument, chief, letterDescriptionDocument.DC.GetAccount().Certificate));

            // The info document carries the registration number and the inspection's SubjectId. It
            // is added with no compression, no encryption and no signature, and the receiver skips
            // it when importing signatures.
            var letterInfo = new PfrLetterInfo {RegNumber = dc.PfrRegistrationNumber, PfrCode = dc.PfrInspection.SubjectId};
            var letterInfoBytes = new PfrLetterInfoSerializer().Serialize(letterInfo);
            var letterInfoPackageDocument = new PackageDocument(
                System.Guid.NewGuid(),
                "info",
                DocumentContentTypes.Xml.Name,
                CompressionType.None,
                EncryptionType.None,
                letterInfoBytes.AsMemoryStream());
            package.AddDocument(letterInfoPackageDocument);

            var letterTransportInfo = CreateLetterTransportInfo(dc.PfrInspection);
            var letterTransportInfoBytes = new PfrLetterTransportInfoSerializer().Serialize(letterTransportInfo);
            // The id is held in a local so the separate signature below can be bound to this
            // document.
            var letterTransportInfoPackageDocumentId = System.Guid.NewGuid();
            package.AddDocument(PackageDocument.CreateCompressed(
                letterTransportInfoPackageDocumentId,
                "transportInfo",
                DocumentContentTypes.Xml.Name,
                letterTransportInfoBytes.AsMemoryStream(),
                CompressionType));

            // The signature covers the raw serialized bytes before compression, made with the
            // organization chief's X509 certificate and attached under the chief signature name
            // without encryption.
            var filexData = signCryptService.SignData(CryptographyType,
                letterTransportInfoBytes,
                dc.PfrOrganization.GetChiefX509Certificate());
            package.AddSignature(new PackageSignature(
                                     letterTransportInfoPackageDocumentId,
                                     chief.Name,
                                     EncryptionType.None,
                                     filexData.ReadAllBytes()));

            return package;
        }

        /// <summary>
        /// The acknowledgement document and its content are persisted before the package is built,
        /// under the "letterAcknowledgement" transaction type the receiver expects.
        /// </summary>
        public Package CreateLetterAcknowledgementPackage(IPfrLetterDC dc)
        {
            var letterAcknowledgement = PfrLetterServiceDocumentFactory.CreateLetterAcknowledgement(dc);
            var letterAcknowledgementDCDC = new DocumentContent(System.Guid.NewGuid(),
                                                              new PfrLetterAcknowledgementSerializer().Serialize(letterAcknowledgement));
            var letterAcknowledgementDocument = new PfrLetterAcknowledgementDocument(dc,
                                                                                              letterAcknowledgementDCDC,
                                                                                              System.DateTime.UtcNow);
            nHibernateService.Save(letterAcknowledgementDocument);
            nHibernateService.Save(letterAcknowledgementDCDC.ToDocumentContentInfo());

            var package = new Package("PFRToOrganizationLetter", dc.Id, "letterAcknowledgement");
            package.AddDocument(CreatePackageDocumentCompressedAndEncrypted(letterAcknowledgementDocument, "letterAcknowledgement", DocumentContentTypes.Xml, dc.PfrOrganization, dc.PfrInspection));
            package.AddSignature(CreateDocumentSignature(letterAcknowledgementDocument, chief, letterAcknowledgementDocument.DC.GetAccount().Certificate));

            return package;
        }

        /// <summary>
        /// SendDateTime uses local time, unlike the UTC stamps on stored documents. An inspection
        /// with no certificates makes the whole package creation throw. Otherwise only the first
        /// certificate is serialized as the receiver's.
        /// </summary>
        private PfrLetterTransportInfo CreateLetterTransportInfo(PFRInspection pfrInspection)
        {
            var letterTransportInfo = new PfrLetterTransportInfo { SendDateTime = System.DateTime.Now };
            var certificates = pfrInspection.GetCertificates(SubjectDetailsCacheService);
            if (certificates.Length == 0)
            {
                throw new System.ApplicationException($"Не найден ни один сертификат инспекции \"{pfrInspection}\"");
            }

            letterTransportInfo.ReceiverCertificateData = certificates[0].Serialize();
            return letterTransportInfo;
        }

        private readonly INHibernateService nHibernateService;
        private readonly ITrustworthySignCryptService signCryptService;
        /// <summary>
        /// One shared signature type names every chief signature this generator adds.
        /// </summary>
        private static readonly SignatureTypeObsolete chief = PFRFormat4Constants.SignatureTypes.Chief;
    }
}
