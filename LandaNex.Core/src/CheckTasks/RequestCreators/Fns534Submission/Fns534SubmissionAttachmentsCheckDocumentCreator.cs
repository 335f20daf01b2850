/*
 * Builds one attachment check document for each attachment found in an FNS 534 submission
 * circulation. Each attachment's content is uploaded to Drive with the configured lifetime, and
 * its id and file name are carried over. The sequence is lazy: the uploads happen only when the
 * caller enumerates it, and they happen again on every later enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission
{
    public class Fns534SubmissionAttachmentsCheckDocumentCreator : IFns534SubmissionAttachmentsCheckDocumentCreator
    {
        public Fns534SubmissionAttachmentsCheckDocumentCreator([NotNull] IDocumentToDriveUploader documentUploader,
                                                               [NotNull] IKELiteCoreSettingsProvider coreSettingsProvider)
        {
            this.documentUploader = documentUploader ?? throw new ArgumentNullException(nameof(documentUploader));
            this.coreSettingsProvider = coreSettingsProvider ?? throw new ArgumentNullException(nameof(coreSettingsProvider));
        }

        [NotNull]
        [ItemNotNull]
        public IEnumerable<CheckDocumentDTO> Create([NotNull] IFns534SubmissionDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            // The TTL is read from the settings provider once per Create call, before enumeration,
            // so all attachments of one call share the same lifetime.
            var documentTTL = coreSettingsProvider.Settings.DriveContentsTtlSettings.FufLifetimeInDays;
            return dc.FindDocuments<IFns534SubmissionAttachmentDocument>()
                     .Select(attachment => CreateAttachmentDTO(attachment, documentTTL));
        }

        private CheckDocumentDTO CreateAttachmentDTO(IFns534SubmissionAttachmentDocument attachment, int documentTTL)
        {
            // Each upload gets its own new Guid. The DTO keeps the attachment's own Id and
            // FileName, so results can be matched back to the circulation's documents.
            var remoteDocument = documentUploader.UploadContentFor(attachment, Guid.NewGuid(), documentTTL);
            return new CheckDocumentDTO
                   {
                       Id = attachment.Id,
                       DocumentType = DocumentType.Attachment,
                       ContentUri = remoteDocument.Location,
                       Filename = attachment.FileName
                   };
        }

        private readonly IDocumentToDriveUploader documentUploader;
        private readonly IKELiteCoreSettingsProvider coreSettingsProvider;
    }
}
