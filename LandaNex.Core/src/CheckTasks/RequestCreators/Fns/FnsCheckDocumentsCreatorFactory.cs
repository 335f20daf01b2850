/*
 * Builds a check-documents creator for one FNS 534 report circulation, tied to that circulation's
 * account. The constructor keeps six shared dependencies and throws on any null. CreateFor reads
 * the account and gets a document uploader and a data uploader for it. It passes them, with the
 * fixed core settings, to report, warrant and attachment creators. The final creator combines
 * those three with the report type detector.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns
{
    public class FnsCheckDocumentsCreatorFactory : IFnsCheckDocumentsCreatorFactory
    {
        public FnsCheckDocumentsCreatorFactory(
            [NotNull] IDocumentToDriveUploaderFactory documentToDriveUploaderFactory,
            [NotNull] IDataToDriveUploaderFactory dataToDriveUploaderFactory,
            [NotNull] IWarrantLocalInfoGetter warrantInfoGetter,
            [NotNull] IFnsReportTypeDetector fnsReportTypeDetector,
            [NotNull] IMediaTypeToContentTypesConverter mediaTypeConverter,
            [NotNull] IKELiteCoreSettings coreSettings)
        {
            this.documentToDriveUploaderFactory = documentToDriveUploaderFactory ?? throw new ArgumentNullException(nameof(documentToDriveUploaderFactory));
            this.dataToDriveUploaderFactory = dataToDriveUploaderFactory ?? throw new ArgumentNullException(nameof(dataToDriveUploaderFactory));
            this.warrantInfoGetter = warrantInfoGetter ?? throw new ArgumentNullException(nameof(warrantInfoGetter));
            this.fnsReportTypeDetector = fnsReportTypeDetector ?? throw new ArgumentNullException(nameof(fnsReportTypeDetector));
            this.mediaTypeConverter = mediaTypeConverter ?? throw new ArgumentNullException(nameof(mediaTypeConverter));
            this.coreSettings = coreSettings ?? throw new ArgumentNullException(nameof(coreSettings));
        }

        /// <summary>
        /// A null dc throws ArgumentNullException before the account or any uploader is requested.
        /// Each call builds new part creators, so the only things shared between circulations are
        /// the dependencies held in this factory's fields.
        /// </summary>
        public IFnsCheckDocumentsCreator CreateFor([NotNull] IFns534ReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var account = dc.GetAccount();
            var documentToDriveUploader = documentToDriveUploaderFactory.CreateFor(account);
            var dataToDriveUploader = dataToDriveUploaderFactory.CreateFor(account);
            // The report and attachment creators get the same document uploader instance. The
            // warrant creator instead uses the data uploader, together with the warrant info
            // getter and the media type converter.
            var reportCheckDocumentCreator = new ReportCheckDocumentCreator(documentToDriveUploader, coreSettings);
            var warrantCheckDocumentCreator = new WarrantCheckDocumentCreator(dataToDriveUploader, warrantInfoGetter, mediaTypeConverter, coreSettings);
            var attachmentsCheckDocumentsCreator = new AttachmentsCheckDocumentsCreator(documentToDriveUploader, coreSettings);
            // Only this outer creator receives fnsReportTypeDetector; none of the part creators
            // get it.
            return new FnsCheckDocumentsCreator(reportCheckDocumentCreator, warrantCheckDocumentCreator, attachmentsCheckDocumentsCreator, fnsReportTypeDetector);
        }

        /// <summary>
        /// These fields are assigned only in the constructor and are never null afterwards. Every
        /// creator this factory returns reuses them.
        /// </summary>
        private readonly IDocumentToDriveUploaderFactory documentToDriveUploaderFactory;
        private readonly IDataToDriveUploaderFactory dataToDriveUploaderFactory;
        private readonly IWarrantLocalInfoGetter warrantInfoGetter;
        private readonly IFnsReportTypeDetector fnsReportTypeDetector;
        private readonly IMediaTypeToContentTypesConverter mediaTypeConverter;
        private readonly IKELiteCoreSettings coreSettings;
    }
}
