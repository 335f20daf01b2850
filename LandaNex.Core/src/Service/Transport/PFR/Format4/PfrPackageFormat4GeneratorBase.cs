/*
 * Adapts the format-4 package generator to PFR documents. It fixes compression to Gzip, builds
 * encrypted package documents from a certificates provider made from the organization and the
 * inspection, and sends signing through the PFR report manager. The report manager is required and
 * is available to subclasses as a read-only field.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using EncryptionType = TelnoVik.GARLENOR.Channel.Format4.EncryptionType;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4
{
    public abstract class PfrPackageFormat4GeneratorBase : PackageFormat4GeneratorBase
    {
        protected PfrPackageFormat4GeneratorBase([NotNull] IPFRReportManager pfrReportManager,
                                                 [NotNull] ISubjectDetailsCacheService subjectDetailsCacheService,
                                                 [NotNull] IDocumentSigner documentSigner,
                                                 [NotNull] ICryptService cryptService,
                                                 [NotNull] ICryptographyTypeConverter cryptographyTypeConverter)
                : base(subjectDetailsCacheService,
                       documentSigner,
                       cryptService,
                       cryptographyTypeConverter)
        {
            // The other four dependencies go to the base constructor. Only the PFR report manager
            // is checked here.
            if (pfrReportManager == null)
                throw new ArgumentNullException("pfrReportManager");
            this.pfrReportManager = pfrReportManager;
        }

        /// <summary>
        /// Wraps the organization and the inspection in a CertificatesProvider and hands off to the
        /// base encrypted-document builder, so subclasses only need to name the two subjects.
        /// </summary>
        protected PackageDocument CreatePackageDocumentCompressedAndEncrypted(IDocument document,
                                                                              string documentType,
                                                                              DocumentContentType contentType,
                                                                              ISubject organization,
                                                                              ISubject inspection)
        {
            return CreatePackageDocumentEncrypted(document,
                                                  documentType,
                                                  contentType,
                                                  new CertificatesProvider(organization,
                                                                           inspection));
        }

        /// <summary>
        /// The document's DC must be an IPfrDC. Otherwise the cast throws InvalidCastException, and
        /// a null DC throws NullReferenceException. The signature is made by pfrReportManager for
        /// the DC's PFR organization and the given signature type.
        /// </summary>
        protected override ISignature Sign(IDocument document,
                                           SignatureTypeObsolete signatureType,
                                           Certificate x509Certificate)
        {
            var pfrOrganization = ((IPfrDC)document.DC).PfrOrganization;
            return pfrReportManager.Sign(document, pfrOrganization, signatureType);
        }

        protected override CompressionType CompressionType
        {
            get { return CompressionType.Gzip; }
        }

        protected readonly IPFRReportManager pfrReportManager;
    }
}
