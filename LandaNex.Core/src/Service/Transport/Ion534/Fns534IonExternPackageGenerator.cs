/*
 * Builds the outgoing ION 534 request package from a document circulation. CreatePackage checks
 * its arguments, opens an ExternPackage for the ION flow keyed by the circulation id and the
 * request transaction name, then adds documents. The request is always added, and a warrant is
 * added only if the circulation holds one. Each document is signed with the signing certificate
 * and encrypted for the given certificates. The GetFilename override names request documents after
 * their formats document.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    public class Fns534IonExternPackageGenerator : ExternPackageGenerator, IFns534IonExternPackageGenerator
    {
        public Fns534IonExternPackageGenerator(
            [NotNull] ICryptServiceOld cryptService,
            [NotNull] ISubjectDetailsCacheService subjectDetailsCacheService,
            [NotNull] IDocumentSigner documentSigner,
            [NotNull] Data.DocumentCirculations.IFormatsDocumentGetter formatsDocumentGetter,
            [NotNull] ICryptographyTypeConverter cryptographyTypeConverter)
            : base(cryptService, subjectDetailsCacheService, documentSigner, cryptographyTypeConverter)
        {
            // Only this dependency is checked here; the others go straight to the base
            // constructor.
            this.formatsDocumentGetter = formatsDocumentGetter ?? throw new ArgumentNullException(nameof(formatsDocumentGetter));
        }

        public ExternPackage CreatePackage(IFnsIonDC dc, Certificate certificateForSigning, ICollection<Certificate> certificatesForEncryption)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (certificateForSigning == null)
                throw new ArgumentNullException(nameof(certificateForSigning));
            if (certificatesForEncryption == null)
                throw new ArgumentNullException(nameof(certificatesForEncryption));
            // The package id comes from dc.Id, so the package and the circulation share one
            // identifier.
            var result = new ExternPackage(ExternDocFlowEnum.Ion, dc.Id, "urn:transaction:ion534-request");
            // The request goes in first, and the optional warrant follows it.
            AddRequest(dc, result, certificateForSigning, certificatesForEncryption);
            AddWarrantIfNeeded(dc, result, certificateForSigning, certificatesForEncryption);
            return result;
        }

        /// <summary>
        /// Request documents take their file name from the formats document. If that document is
        /// not a LandaNexIonDocument, the name is null rather than falling back to the base rule.
        /// </summary>
        protected override string GetFilename(Data.IDocument document)
        {
            if (document is IFnsIonRequestDocument)
            {
                var iondoc = formatsDocumentGetter.Get(document, false) as LandaNexIonDocument;
                return iondoc == null ? null : iondoc.FileName;
            }

            // Any document that is not a request document, such as a warrant, keeps the base
            // naming rule.
            return base.GetFilename(document);
        }

        private void AddRequest(IFnsIonDC dc, ExternPackage package, Certificate certificateForSigning, ICollection<Certificate> certificatesForEncryption)
        {
            var doc = dc.GetRequest();
            // Each call wraps the same encryption certificate collection in a new
            // CertificatesProvider, so the request and the warrant are encrypted for the same
            // recipients.
            AddDocumentEncryptedWithSignature(package, doc, "urn:document:ion534-request", "text/xml", certificateForSigning, new CertificatesProvider(certificatesForEncryption));
        }

        private void AddWarrantIfNeeded(IFnsIonDC dc, ExternPackage package, Certificate certificateForSigning, ICollection<Certificate> certificatesForEncryption)
        {
            // When the circulation has no warrant, FindDocument yields null and the package
            // carries only the request.
            var warrant = dc.FindDocument<Data.DocumentCirculations.Fns534Base.IWarrantDocument>();
            if (warrant == null)
                return;
            AddDocumentEncryptedWithSignature(package, warrant, "urn:document:ion534-warrant", "text/xml", certificateForSigning, new CertificatesProvider(certificatesForEncryption));
        }

        /// <summary>
        /// Used only by GetFilename to resolve the formats document behind a request document.
        /// </summary>
        private readonly Data.DocumentCirculations.IFormatsDocumentGetter formatsDocumentGetter;
    }
}
