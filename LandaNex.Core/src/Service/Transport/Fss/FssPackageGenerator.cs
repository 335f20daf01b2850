/*
 * Builds the outgoing Extern package for an FSS report document circulation. CreateReportPackage
 * validates its arguments and looks up the first certificate of the circulation's FSS inspection.
 * It then adds the report as one XML document, first given an attached signature with the
 * organization certificate and then encrypted for both the organization and inspection
 * certificates. The cryptography type is fixed to CryptoApi. The crypt service is created lazily
 * on the first encryption and reused afterwards.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fss
{
    public class FssPackageGenerator : IFssPackageGenerator
    {
        public FssPackageGenerator([NotNull] ISubjectDetailsCacheService subjectDetailsCacheService,
                                   [NotNull] IDocumentSigner documentSigner,
                                   [NotNull] ICryptServiceFactory cryptServiceFactory,
                                   [NotNull] ICryptographyTypeConverter cryptographyTypeConverter)
        {
            // Each dependency is checked eagerly, so a missing one fails at construction rather
            // than on the first package.
            this.subjectDetailsCacheService = subjectDetailsCacheService ?? throw new ArgumentNullException(nameof(subjectDetailsCacheService));
            this.documentSigner = documentSigner ?? throw new ArgumentNullException(nameof(documentSigner));
            this.cryptServiceFactory = cryptServiceFactory ?? throw new ArgumentNullException(nameof(cryptServiceFactory));
            this.cryptographyTypeConverter = cryptographyTypeConverter ?? throw new ArgumentNullException(nameof(cryptographyTypeConverter));
        }

        #region IFssPackageGenerator Members

        public ExternPackage CreateReportPackage(IFssDC dc, Certificate organizationFssCertificate, string filename)
        {
            if (dc == null) throw new ArgumentNullException(nameof(dc));
            if (organizationFssCertificate == null) throw new ArgumentNullException(nameof(organizationFssCertificate));
            if (filename == null) throw new ArgumentNullException(nameof(filename));
            // The package uses the circulation id and a fixed FSS report transaction type.
            var externPackage = new ExternPackage(ExternDocFlowEnum.FSSReport, dc.Id, "urn:transaction:fss-report");
            // The inspection certificate is resolved before anything is signed, so a missing
            // inspection throws ApplicationException without doing any signing work.
            AddReportSignedAndEncrypted(dc, externPackage, organizationFssCertificate, GetFssInspectionCertificate(dc), filename);
            return externPackage;
        }

        #endregion

        private void AddReportSignedAndEncrypted(IFssDC dc, ExternPackage package, Certificate organizationCertificate, Certificate fssInspectionCertificate, string filename)
        {
            var report = dc.GetReport();
            var contentType = "application/xml";
            var encryptionType = cryptographyTypeConverter.ToExternEncryptionEnum(cryptographyType);
            var reportSigned = GetFssReportSignedAndEncrypted(report, organizationCertificate, fssInspectionCertificate);
            // The document is marked uncompressed and carries the report's own id and the caller's
            // file name.
            var reportPackage = new ExternPackageDocument(report.Id, "urn:document:fss-report", filename, contentType, ExternCompressionEnum.None, encryptionType, reportSigned, false, null);
            package.AddDocument(reportPackage);
        }

        private IDataWithSize GetFssReportSignedAndEncrypted(IDocument document, Certificate organizationFssCertificate, Certificate fssInspectionCertificate)
        {
            var signature = documentSigner.GetAttachedSignatureForDocument(cryptographyType, document, organizationFssCertificate, Format4Constants.SignatureTypes.Organization);
            // Encrypting for the organization certificate as well as the inspection one means the
            // holder of either certificate can decrypt the package.
            return CryptService.Encrypt(cryptographyType, signature.Content, new[] { organizationFssCertificate, fssInspectionCertificate }, null);
        }

        private Certificate GetFssInspectionCertificate(IFssDC dc)
        {
            if (dc.Inspection == null)
            {
                throw new ApplicationException("У документооборота не задана инспекция ФСС.");
            }
            // First throws InvalidOperationException if the inspection has no certificates; when
            // there are several, only the first one is used.
            return dc.Inspection.GetCertificates(subjectDetailsCacheService).First();
        }

        private ICryptService CryptService
        {
            // Created on first use with the factory flag false, then kept for later calls.
            get { return cryptService ?? (cryptService = cryptServiceFactory.Create(false)); }
        }

        #region Private part

        private readonly ISubjectDetailsCacheService subjectDetailsCacheService;
        private readonly IDocumentSigner documentSigner;
        private readonly ICryptServiceFactory cryptServiceFactory;
        private readonly ICryptographyTypeConverter cryptographyTypeConverter;
        private ICryptService cryptService;

        private readonly LandaNexCryptographyType cryptographyType = LandaNexCryptographyType.CryptoApi;

        #endregion
    }
}
