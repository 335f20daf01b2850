/*
 * Builds an Fns534 report package from a DC, a signing certificate and encryption certificates,
 * then converts it to the ExternPackage transport format. CreateExternPackage checks its arguments
 * and wraps the encryption certificates in a CertificatesProvider. It then lets the injected
 * generator build the package and hands the result to a converter set up with the Report534
 * transaction and document type dictionaries.
 */
using System;
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base
{
    public class Fns534ExternPackageGenerator : IFns534ExternPackageGenerator
    {
        public Fns534ExternPackageGenerator([NotNull] IFns534PackageGenerator generator)
        {
            this.generator = generator ?? throw new ArgumentNullException(nameof(generator));
            // Created once per instance, so every package from this generator is converted with
            // the same Report534 dictionaries.
            externPackageToFormat4Converter = new ExternPackageToFormat4Converter(new ExternApi.Dictionaries.Report534.TransactionTypes(), new ExternApi.Dictionaries.Report534.DocumentTypes());
        }

        public ExternPackage CreateExternPackage(IFns534ReportDC dc, Certificate certificateForSigning, Certificate[] certificatesForEncryption)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (certificateForSigning == null)
                throw new ArgumentNullException(nameof(certificateForSigning));
            // An empty certificate array passes this check; only null is rejected.
            if (certificatesForEncryption == null)
                throw new ArgumentNullException(nameof(certificatesForEncryption));

            var certificatesProvider = new CertificatesProvider(certificatesForEncryption);
            var package = generator.CreateReportPackage(dc, certificateForSigning, certificatesProvider);

            // The converter gets a callback that turns a document id into that document's
            // FileName, looked up in the same dc the package was built from.
            return externPackageToFormat4Converter.ConvertToExternPackage(package, documentId =>
            {
                var document = dc.GetDocument(documentId);
                return GetFilename(document);
            });
        }

        private string GetFilename(IDocument document)
        {
            return document.FileName;
        }

        private readonly IFns534PackageGenerator generator;
        private readonly IExternPackageToFormat4Converter externPackageToFormat4Converter;
    }
}
