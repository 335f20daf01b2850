/*
 * Builds the outgoing package that carries a statistics report. CreateReportPackage creates a
 * package for the Stat document flow, keyed by the circulation id and the report transaction name.
 * AddReport takes the circulation's report, maps its content type and file name to a media type
 * name, and attaches it through the inherited encrypt-and-sign helper. Cryptography, signing,
 * subject details and cryptography type services go to ExternPackageGenerator; only the content
 * type converter is kept here.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Tools;
using KE.API.TransportObjects.TransportPackage;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat
{
    public class StatReportPackageGenerator : ExternPackageGenerator, IStatReportPackageGenerator
    {
        private readonly IMediaTypeToContentTypesConverter contentTypesConverter;

        public StatReportPackageGenerator(
            [NotNull] ICryptServiceOld cryptService,
            [NotNull] ISubjectDetailsCacheService detailsCacheService,
            [NotNull] IDocumentSigner documentSigner,
            [NotNull] IMediaTypeToContentTypesConverter contentTypesConverter,
            [NotNull] ICryptographyTypeConverter cryptographyTypeConverter)
            : base(cryptService, detailsCacheService, documentSigner, cryptographyTypeConverter)
        {
            // Only the converter is null-checked in this constructor. The base dependencies are
            // passed on without a check here.
            if (contentTypesConverter == null)
                throw new ArgumentNullException("contentTypesConverter");
            this.contentTypesConverter = contentTypesConverter;
        }

        public ExternPackage CreateReportPackage(IStatReportDC dc, Certificate certForSign, ICertificatesProvider certificateProvider)
        {
            // The package starts empty; the report is added by AddReport before the package is
            // returned.
            var package = new ExternPackage(KE.API.TransportObjects.ExternDocFlowEnum.Stat, dc.Id, "urn:transaction:statreport-report");
            AddReport(dc, package, certForSign, certificateProvider);
            return package;
        }

        private void AddReport(IStatReportDC dc, ExternPackage package, Certificate certForSign, ICertificatesProvider certificateProvider)
        {
            var report = dc.GetReport();
            // GetFilename comes from the base class; the report's content type and file name
            // together go to the converter, whose media type name is then stored with the
            // document.
            var contentType = contentTypesConverter.GetMediaTypeName(report.ContentType, GetFilename(report));
            AddDocumentEncryptedWithSignature(package, report, "urn:document:statreport-report", contentType, certForSign, certificateProvider);
        }
    }
}
