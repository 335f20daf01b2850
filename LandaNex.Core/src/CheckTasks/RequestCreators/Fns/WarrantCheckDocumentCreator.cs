/*
 * Turns the warrant of an FNS 534 report circulation into a check document. It fetches the locally
 * stored warrant, uploads its content to Drive as XML with the configured lifetime, and wraps the
 * resulting location in a DTO typed as a warrant. When the circulation has no warrant content,
 * nothing is uploaded and null is returned.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns
{
    public class WarrantCheckDocumentCreator : IWarrantCheckDocumentCreator
    {
        public WarrantCheckDocumentCreator([NotNull] IDataToDriveUploader dataToDriveUploader,
                                           [NotNull] IWarrantLocalInfoGetter warrantLocalInfoGetter,
                                           [NotNull] IMediaTypeToContentTypesConverter mediaTypeConverter,
                                           [NotNull] IKELiteCoreSettings coreSettings)
        {
            this.dataToDriveUploader = dataToDriveUploader ?? throw new ArgumentNullException(nameof(dataToDriveUploader));
            this.warrantLocalInfoGetter = warrantLocalInfoGetter ?? throw new ArgumentNullException(nameof(warrantLocalInfoGetter));
            this.mediaTypeConverter = mediaTypeConverter ?? throw new ArgumentNullException(nameof(mediaTypeConverter));
            this.coreSettings = coreSettings ?? throw new ArgumentNullException(nameof(coreSettings));
        }

        public CheckDocumentDTO CreateOrDefaultFor([NotNull] IFns534ReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            var warrantInfo = warrantLocalInfoGetter.Get(dc);

            // A null Content means there is no warrant to check, so the caller gets null instead
            // of a DTO and must handle a missing entry.
            if (warrantInfo.Content is null)
                return null;

            // In this code the content is always labelled as XML, and the converter's second
            // argument is passed as null.
            var mediaType = mediaTypeConverter.GetMediaTypeName(ContentType.Xml, null);
            
            // Each call uploads under a fresh Guid, with the lifetime taken from
            // FufLifetimeInDays, the same Drive TTL setting the other creators here use.
            var remoteDocument = dataToDriveUploader.Upload(dc.GetAccount(), warrantInfo.Content, mediaType, Guid.NewGuid(),coreSettings.DriveContentsTtlSettings.FufLifetimeInDays);

            // The DTO id is a new Guid rather than an id of the warrant itself, so two calls for
            // the same circulation give different ids.
            return new CheckDocumentDTO
                   {
                       Id = Guid.NewGuid(),
                       ContentUri = remoteDocument.Location,
                       DocumentType = DocumentType.Warrant
                   };
        }

        private readonly IDataToDriveUploader dataToDriveUploader;
        private readonly IWarrantLocalInfoGetter warrantLocalInfoGetter;
        private readonly IMediaTypeToContentTypesConverter mediaTypeConverter;
        private readonly IKELiteCoreSettings coreSettings;
    }
}
