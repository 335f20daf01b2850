/*
 * Builds a check-documents creator for one FNS 534 submission circulation, tied to that
 * circulation's account. The constructor keeps five shared dependencies and throws on any null.
 * CreateFor reads the account and gets a document uploader and a data uploader for it. It feeds
 * them to message, warrant and attachment creators, and the final submission creator combines
 * those three. Settings arrive through a provider rather than as a fixed settings object, and no
 * report type detector is used.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission
{
    public class Fns534SubmissionCheckDocumentsCreatorFactory : IFns534SubmissionCheckDocumentsCreatorFactory
    {
        public Fns534SubmissionCheckDocumentsCreatorFactory(
            [NotNull] IDocumentToDriveUploaderFactory documentToDriveUploaderFactory,
            [NotNull] IDataToDriveUploaderFactory dataToDriveUploaderFactory,
            [NotNull] IKELiteCoreSettingsProvider coreSettingsProvider,
            [NotNull] IWarrantLocalInfoGetter warrantInfoGetter,
            [NotNull] IMediaTypeToContentTypesConverter mediaTypeToContentTypesConverter)
        {
            this.documentToDriveUploaderFactory = documentToDriveUploaderFactory ?? throw new ArgumentNullException(nameof(documentToDriveUploaderFactory));
            this.dataToDriveUploaderFactory = dataToDriveUploaderFactory ?? throw new ArgumentNullException(nameof(dataToDriveUploaderFactory));
            this.coreSettingsProvider = coreSettingsProvider ?? throw new ArgumentNullException(nameof(coreSettingsProvider));
            this.warrantInfoGetter = warrantInfoGetter ?? throw new ArgumentNullException(nameof(warrantInfoGetter));
            this.mediaTypeToContentTypesConverter = mediaTypeToContentTypesConverter ?? throw new ArgumentNullException(nameof(mediaTypeToContentTypesConverter));
        }

        /// <summary>
        /// A null dc throws before the account or any uploader is requested. Every call builds new
        /// part creators, so nothing made here is cached between circulations.
        /// </summary>
        public IFns534SubmissionCheckDocumentsCreator CreateFor([NotNull] IFns534SubmissionDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var account = dc.GetAccount();
            var documentToDriveUploader = documentToDriveUploaderFactory.CreateFor(account);
            var dataToDriveUploader = dataToDriveUploaderFactory.CreateFor(account);
            // The message and attachment creators share one document uploader instance. Only the
            // warrant creator gets the data uploader, which comes last in its argument list.
            var messageCheckDocumentCreator = new Fns534SubmissionMessageCheckDocumentCreator(documentToDriveUploader, coreSettingsProvider);
            var warrantCheckDocumentCreator = new Fns534SubmissionWarrantCheckDocumentCreator(warrantInfoGetter, mediaTypeToContentTypesConverter, coreSettingsProvider, dataToDriveUploader);
            var attachmentsCheckDocumentsCreator = new Fns534SubmissionAttachmentsCheckDocumentCreator(documentToDriveUploader, coreSettingsProvider);
            return new Fns534SubmissionCheckDocumentsCreator(messageCheckDocumentCreator, warrantCheckDocumentCreator, attachmentsCheckDocumentsCreator);
        }

        /// <summary>
        /// These fields are assigned only in the constructor, are never null, and are reused by
        /// every creator this factory returns.
        /// </summary>
        private readonly IDocumentToDriveUploaderFactory documentToDriveUploaderFactory;
        private readonly IDataToDriveUploaderFactory dataToDriveUploaderFactory;
        private readonly IKELiteCoreSettingsProvider coreSettingsProvider;
        private readonly IWarrantLocalInfoGetter warrantInfoGetter;
        private readonly IMediaTypeToContentTypesConverter mediaTypeToContentTypesConverter;
    }
}
