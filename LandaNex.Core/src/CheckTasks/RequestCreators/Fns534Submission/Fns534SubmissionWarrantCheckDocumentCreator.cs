/*
 * Produces the warrant check document for an IFns534DC, or null when the dc has no warrant
 * content. The warrant content from IWarrantLocalInfoGetter is uploaded through
 * IDataToDriveUploader for the dc's account, using the Xml media type and a lifetime in days from
 * settings. The DTO then points to the uploaded location.
 */
using System;
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;
using ContentType = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ContentType;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission
{
    public class Fns534SubmissionWarrantCheckDocumentCreator : IFns534SubmissionWarrantCheckDocumentCreator
    {
        private readonly IWarrantLocalInfoGetter warrantLocalInfoGetter;
        private readonly IMediaTypeToContentTypesConverter mediaTypeConverter;
        private readonly IKELiteCoreSettingsProvider coreSettingsProvider;
        private readonly IDataToDriveUploader dataUploader;

        public Fns534SubmissionWarrantCheckDocumentCreator([NotNull] IWarrantLocalInfoGetter warrantLocalInfoGetter, [NotNull] IMediaTypeToContentTypesConverter mediaTypeConverter, [NotNull] IKELiteCoreSettingsProvider coreSettingsProvider, [NotNull] IDataToDriveUploader dataUploader)
        {
            this.warrantLocalInfoGetter = warrantLocalInfoGetter ?? throw new ArgumentNullException(nameof(warrantLocalInfoGetter));
            this.mediaTypeConverter = mediaTypeConverter ?? throw new ArgumentNullException(nameof(mediaTypeConverter));
            this.coreSettingsProvider = coreSettingsProvider ?? throw new ArgumentNullException(nameof(coreSettingsProvider));
            this.dataUploader = dataUploader ?? throw new ArgumentNullException(nameof(dataUploader));
        }

        /// <summary>
        /// A null return means the warrant has no Content; in that case nothing is uploaded and no
        /// settings are read.
        /// </summary>
        public CheckDocumentDTO CreateOrDefaultFor(IFns534DC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            var warrant = warrantLocalInfoGetter.Get(dc);
            if(warrant.Content == null)
                return null;
            // The media type name is resolved for ContentType.Xml no matter what the warrant
            // content holds.
            var mediaType = mediaTypeConverter.GetMediaTypeName(ContentType.Xml, null);
            var lifetimeInDays = coreSettingsProvider.Settings.DriveContentsTtlSettings.FufLifetimeInDays;
            // Two separate Guids are created, one for the upload and another for the DTO Id, so
            // the Id is tied neither to the warrant nor to the upload and changes on every call.
            // Filename is left unset.
            var uploadedFile = dataUploader.Upload(dc.GetAccount(), warrant.Content, mediaType, Guid.NewGuid(), lifetimeInDays);
            return new CheckDocumentDTO
                {
                    Id = Guid.NewGuid(),
                    ContentUri = uploadedFile.Location,
                    DocumentType = DocumentType.FnsWarrant
                };
        }
    }
}
