/*
 * Builds a document uploader for an account by wrapping that account's data uploader together with
 * the shared media type converter. Each call creates a new DocumentToDriveUploader, but any
 * sharing of the data uploader depends on the injected data factory.
 */
using System;
using JetBrains.Annotations;
using KE.API.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public class DocumentToDriveUploaderFactory : IDocumentToDriveUploaderFactory
    {
        public DocumentToDriveUploaderFactory(
            [NotNull] IMediaTypeToContentTypesConverter mediaTypeConverter,
            [NotNull] IDataToDriveUploaderFactory dataToDriveUploaderFactory)
        {
            this.mediaTypeConverter = mediaTypeConverter ?? throw new ArgumentNullException(nameof(mediaTypeConverter));
            this.dataToDriveUploaderFactory = dataToDriveUploaderFactory ?? throw new ArgumentNullException(nameof(dataToDriveUploaderFactory));
        }

        public IDocumentToDriveUploader CreateFor(IAccount account)
        {
            // This null check runs before the data factory is called, so a null account fails here
            // first.
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            var dataToDriveUploader = dataToDriveUploaderFactory.CreateFor(account);
            return new DocumentToDriveUploader(mediaTypeConverter, dataToDriveUploader);
        }

        private readonly IMediaTypeToContentTypesConverter mediaTypeConverter;
        private readonly IDataToDriveUploaderFactory dataToDriveUploaderFactory;
    }
}
