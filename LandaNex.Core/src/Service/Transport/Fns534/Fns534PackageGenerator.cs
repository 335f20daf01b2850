/*
 * Builds the outgoing Format4 package for an FNS 534 report circulation. CreateReportPackage adds
 * the report, then every report attachment, then a warrant when the circulation has one. Each
 * document is encrypted for the certificates from the given provider and paired with an
 * organization signature made with the signing certificate. Encryption, signing and compression
 * come from PackageFormat4GeneratorBase, which is set up in the constructor with a signer and
 * crypt service created by the injected factories.
 */
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using Package = TelnoVik.GARLENOR.Channel.Format4.Package;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
	public class Fns534PackageGenerator : PackageFormat4GeneratorBase, IFns534PackageGenerator
	{
		/// <summary>
		/// Both factories are called with true. The resulting signer and crypt service are reused
		/// for every package this instance builds.
		/// </summary>
		public Fns534PackageGenerator([NotNull] ISubjectDetailsCacheService detailsCacheService, [NotNull] IDocumentSignerFactory documentSignerFactory, [NotNull] ICryptServiceFactory cryptServiceFactory, [NotNull] ICryptographyTypeConverter cryptographyTypeConverter)
			: base(detailsCacheService, documentSignerFactory.Create(true), cryptServiceFactory.Create(true), cryptographyTypeConverter)
		{
		}

		public Package CreateReportPackage(IFns534ReportDC reportDC, Certificate certificateForSigning, ICertificatesProvider encryptionCertificatesProvider)
		{
			// The package carries the circulation's Id. Documents are added in the order report,
			// attachments, warrant.
			var package = new Package("Fns534Report", reportDC.Id, "report");
			AddReport(reportDC, package, certificateForSigning, encryptionCertificatesProvider);
			AddReportAttachmentDocuments(reportDC, package, certificateForSigning, encryptionCertificatesProvider);
			AddWarrantIfNeeded(reportDC, package, certificateForSigning, encryptionCertificatesProvider);
			return package;
		}

		protected override CompressionType CompressionType
		{
			// Package contents are compressed as gzip.
			get { return CompressionType.Gzip; }
		}

		/// <summary>
		/// The report's own content type is converted to the package document content type before
		/// the report is encrypted and signed.
		/// </summary>
		private void AddReport(IFns534ReportDC reportDC, Package package, Certificate certForSign, ICertificatesProvider certificatesProvider)
		{
			var report = reportDC.GetReport();
			var contentType = ContentTypeConverter.ToDocumentContentType(report.ContentType);
			AddDocumentEncryptedWithSignature(package, report, "report", contentType, certForSign, certificatesProvider);
		}

		private void AddReportAttachmentDocuments(IFns534ReportDC reportDC, Package package, Certificate certForSign, ICertificatesProvider certificatesProvider)
		{
			// Each attachment gets its own encrypted document and its own signature. With no
			// attachments, the loop adds nothing.
			var reportAttachmentDocuments = reportDC.FindDocuments<ReportAttachmentDocument>();
			foreach(var reportAttachmentDocument in reportAttachmentDocuments)
			{
				var contentType = ContentTypeConverter.ToDocumentContentType(reportAttachmentDocument.ContentType);
				var packageDocument = CreatePackageDocumentEncrypted(reportAttachmentDocument, "reportAttachment", contentType, certificatesProvider);
				package.AddDocument(packageDocument);
				package.AddSignature(CreateDocumentSignature(reportAttachmentDocument, Format4Constants.SignatureTypes.Organization, certForSign));
			}
		}

		/// <summary>
		/// A circulation without a warrant simply yields a package without one. A warrant, when
		/// present, is always sent with the XML content type.
		/// </summary>
		private void AddWarrantIfNeeded(IFns534ReportDC dc, Package package, Certificate certForSign, ICertificatesProvider certificatesProvider)
		{
			var warrant = dc.FindDocument<IWarrantDocument>();
			if(warrant != null)
			{
				AddDocumentEncryptedWithSignature(package, warrant, "warrant", DocumentContentTypes.Xml, certForSign, certificatesProvider);
			}
		}

		/// <summary>
		/// Adds the encrypted document first and then the organization signature for the same
		/// IDocument.
		/// </summary>
		private void AddDocumentEncryptedWithSignature([NotNull] Package package, [NotNull] IDocument document, string documentType, DocumentContentType contentType, Certificate certForSign, ICertificatesProvider certificatesProvider)
		{
			var packageDocument = CreatePackageDocumentEncrypted(document, documentType, contentType, certificatesProvider);
			package.AddDocument(packageDocument);
			package.AddSignature(CreateDocumentSignature(document, Format4Constants.SignatureTypes.Organization, certForSign));
		}
	}
}
