/*
 * Produces one attachment check document for each report attachment found in an IFns534ReportDC.
 * Each attachment's content is uploaded first, and the returned location becomes the ContentUri of
 * its DTO. The id and file name come from the attachment itself.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns
{
    public class AttachmentsCheckDocumentsCreator : IAttachmentsCheckDocumentsCreator
    {
        public AttachmentsCheckDocumentsCreator(
            [NotNull] IDocumentToDriveUploader documentToDriveUploader,
            [NotNull] IKELiteCoreSettings coreSettings
            )
        {
            if(documentToDriveUploader == null)
                throw new ArgumentNullException("documentToDriveUploader");
            if(coreSettings == null)
                throw new ArgumentNullException("coreSettings");

            this.documentToDriveUploader = documentToDriveUploader;
            this.coreSettings = coreSettings;
        }

        public List<CheckDocumentDTO> CreateFor([NotNull] IFns534ReportDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException("dc");

            var attachmentsCheckDocuments = new List<CheckDocumentDTO>();
            // With no attachments the loop body never runs, and an empty list is returned, not
            // null.
            foreach(var attachment in dc.FindDocuments<IReportAttachmentDocument>())
            {
                // Each upload gets its own fresh Guid. The lifetime in days comes from the
                // FufLifetimeInDays setting, the same one the report creator uses. An exception
                // from any upload propagates and abandons the whole list, including attachments
                // already uploaded.
                RemoteDocument remoteDocument = documentToDriveUploader.UploadContentFor(attachment, Guid.NewGuid(), coreSettings.DriveContentsTtlSettings.FufLifetimeInDays);
                var attachmentDocument = new CheckDocumentDTO
                    {
                        Id = attachment.Id,
                        DocumentType = DocumentType.Attachment,
                        ContentUri = remoteDocument.Location,
                        Filename = attachment.FileName
                    };
                attachmentsCheckDocuments.Add(attachmentDocument);
            }
            return attachmentsCheckDocuments;
        }

        private readonly IDocumentToDriveUploader documentToDriveUploader;
        private readonly IKELiteCoreSettings coreSettings;
    }
}
