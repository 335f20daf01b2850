/*
 * Uploads a document's content to the drive. It resolves the media type and delegates to the data
 * uploader, using the account of the document's own docflow.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public class DocumentToDriveUploader : IDocumentToDriveUploader
    {
        public DocumentToDriveUploader([NotNull] IMediaTypeToContentTypesConverter mediaTypeConverter, [NotNull] IDataToDriveUploader dataToDriveUploader)
        {
            this.mediaTypeConverter = mediaTypeConverter ?? throw new ArgumentNullException(nameof(mediaTypeConverter));
            this.dataToDriveUploader = dataToDriveUploader ?? throw new ArgumentNullException(nameof(dataToDriveUploader));
        }

        public RemoteDocument UploadContentFor(IDocument document, int? lifetimeInDays = null)
        {
            // Each call draws a new random drive id, so the already-uploaded check can only match
            // when a caller passes the same id again through the other overload.
            return UploadContentFor(document, Guid.NewGuid(), lifetimeInDays);
        }

        public RemoteDocument UploadContentFor(IDocument document, Guid driveDocumentId, int? lifetimeInDays = null)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));

            // The media type is derived from both the stored content type and the file name.
            var mediaType = mediaTypeConverter.GetMediaTypeName(document.ContentType, document.FileName);
            // The account is not supplied by the caller. It is taken from the docflow the document
            // belongs to.
            return dataToDriveUploader.Upload(document.DC.GetAccount(), document.GetDocumentContent().GetData(), mediaType, driveDocumentId, lifetimeInDays);
        }

        private readonly IMediaTypeToContentTypesConverter mediaTypeConverter;
        private readonly IDataToDriveUploader dataToDriveUploader;
    }
}
