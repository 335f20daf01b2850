/*
 * Turns the submission document of a Fns534Submission dc into a CheckDocumentDTO. Its content is
 * uploaded to drive storage with a lifetime taken from settings, and the DTO points at the
 * uploaded location.
 */
using System;
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission
{
    public class Fns534SubmissionMessageCheckDocumentCreator : IFns534SubmissionMessageCheckDocumentCreator
    {
        private readonly IDocumentToDriveUploader documentUploader;
        private readonly IKELiteCoreSettingsProvider coreSettingsProvider;

        public Fns534SubmissionMessageCheckDocumentCreator(
            [NotNull] IDocumentToDriveUploader documentUploader,
            [NotNull] IKELiteCoreSettingsProvider coreSettingsProvider)
        {
            this.documentUploader = documentUploader ?? throw new ArgumentNullException(nameof(documentUploader));
            this.coreSettingsProvider = coreSettingsProvider ?? throw new ArgumentNullException(nameof(coreSettingsProvider));
        }

        /// <summary>
        /// The lifetime in days is read from DriveContentsTtlSettings.FufLifetimeInDays on every
        /// call. A new Guid is generated for each upload, so two calls upload twice under different
        /// ids. The DTO Id stays the submission's own Id, and Filename stays its FileName.
        /// </summary>
        public CheckDocumentDTO Create(Data.DocumentCirculations.Fns534Submission.IFns534SubmissionDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            IFns534SubmissionDocument submission = dc.GetSubmission();
            var lifetimeInDays = coreSettingsProvider.Settings.DriveContentsTtlSettings.FufLifetimeInDays;
            RemoteDocument documentFile = documentUploader.UploadContentFor(submission, Guid.NewGuid(), lifetimeInDays);
            return new CheckDocumentDTO
            {
                Id = submission.Id,
                DocumentType = DocumentType.Fns534Submission,
                ContentUri = documentFile.Location,
                Filename = submission.FileName
            };
        }
    }
}
