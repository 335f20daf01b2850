using System;
using JetBrains.Annotations;
using KE.API.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    /// <summary>
    /// Builds one document uploader per account, wiring in a raw-data uploader for that same
    /// account.
    /// </summary>
    public class DocumentToDriveUploaderFactory : IDocumentToDriveUploaderFactory
    {
        public DocumentToDriveUploaderFactory(
            [NotNull] IDriveInfoServiceFactory driveInfoServiceFactory,
            [NotNull] IDriveClientProvider driveClientProvider,
            [NotNull] IMediaTypeToContentTypesConverter mediaTypeConverter,
            [NotNull] IDriveServiceLinkExtractor driveServiceLinkExtractor,
            [NotNull] IDataToDriveUploaderFactory dataToDriveUploaderFactory)
        {
            // A null dependency fails here at construction, not later on the first upload.
            this.driveInfoServiceFactory = driveInfoServiceFactory ?? throw new ArgumentNullException(nameof(driveInfoServiceFactory));
            this.driveClientProvider = driveClientProvider ?? throw new ArgumentNullException(nameof(driveClientProvider));
            this.mediaTypeConverter = mediaTypeConverter ?? throw new ArgumentNullException(nameof(mediaTypeConverter));
            this.driveServiceLinkExtractor = driveServiceLinkExtractor ?? throw new ArgumentNullException(nameof(driveServiceLinkExtractor));
            this.dataToDriveUploaderFactory = dataToDriveUploaderFactory ?? throw new ArgumentNullException(nameof(dataToDriveUploaderFactory));
        }

        public IDocumentToDriveUploader CreateFor(IAccount account)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            // All three per-account parts come from the same account argument; mixing accounts
            // would send content and metadata to different storage.
            var driveInfoService = driveInfoServiceFactory.CreateFor(account);
            var driveClient = driveClientProvider.CreateFor(account);
            // The data uploader is built through its factory rather than directly, so the document
            // uploader gets exactly what a standalone data uploader would get.
            var dataToDriveUploader = dataToDriveUploaderFactory.CreateFor(account);
            // The media type converter and link extractor are shared instances; only the
            // account-bound parts are new per call.
            return new DocumentToDriveUploader(driveInfoService, driveClient, mediaTypeConverter, driveServiceLinkExtractor, dataToDriveUploader);
        }

        private readonly IDriveInfoServiceFactory driveInfoServiceFactory;
        private readonly IDriveClientProvider driveClientProvider;
        private readonly IMediaTypeToContentTypesConverter mediaTypeConverter;
        private readonly IDriveServiceLinkExtractor driveServiceLinkExtractor;
        private readonly IDataToDriveUploaderFactory dataToDriveUploaderFactory;
    }
}
