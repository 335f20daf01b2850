/*
 * Uploads the main document of an FNS 534 family circulation to Drive with the configured
 * lifetime. It describes that document as the single Main check document of a warrant check
 * request, keeping the document's own id and file name.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Warrant
{
    public class WarrantCheckMainDocumentCreator : IWarrantCheckMainDocumentCreator
    {
        private readonly IDocumentToDriveUploader documentToDriveUploader;
        private readonly IKELiteCoreSettings coreSettings;

        public WarrantCheckMainDocumentCreator([NotNull] IDocumentToDriveUploader documentToDriveUploader,
                                               [NotNull] IKELiteCoreSettings coreSettings)
        {
            this.documentToDriveUploader = documentToDriveUploader ?? throw new ArgumentNullException(nameof(documentToDriveUploader));
            this.coreSettings = coreSettings ?? throw new ArgumentNullException(nameof(coreSettings));
        }

        public CheckDocumentDTO CreateFor(IFns534DC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Only MainDocument is taken; this creator uploads no other documents of the
            // circulation.
            var document = dc.MainDocument;

            // A new Guid is generated for each upload, so calling CreateFor twice uploads the
            // content twice under different Guids. The DTO Id stays the document's own Id.
            var remoteDocument = documentToDriveUploader.UploadContentFor(document, Guid.NewGuid(), coreSettings.DriveContentsTtlSettings.FufLifetimeInDays);

            return new CheckDocumentDTO
                   {
                       Id = document.Id,
                       DocumentType = DocumentType.Main,
                       ContentUri = remoteDocument.Location,
                       Filename = document.FileName
                   };
        }
    }
}
