/*
 * Turns a stored background task into the data needed to send one document's decrypted content.
 * GetFor converts the task's raw parameters into ids and loads the document. It then walks from
 * the document to its DC, from the DC to its organization and from the organization to its
 * account, throwing a BackgroundTaskClientException at the first missing link. A missing document
 * is tolerated only when the settings allow the local DC to be deleted.
 */
using System;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public class DecryptedContentSendingBackgroundTaskDataProvider : IDecryptedContentSendingBackgroundTaskDataProvider
    {
        public DecryptedContentSendingBackgroundTaskDataProvider([NotNull] IDecryptedContentSendingBackgroundTaskParametersConverter decryptedContentSendingBackgroundTaskParametersConverter, [NotNull] IDCCommonCore dcCommonCore, [NotNull] IDCOrganizationProvider dcOrganizationProvider, [NotNull] IKELiteCoreSettingsProvider settingsProvider)
        {
            this.decryptedContentSendingBackgroundTaskParametersConverter = decryptedContentSendingBackgroundTaskParametersConverter ?? throw new ArgumentNullException(nameof(decryptedContentSendingBackgroundTaskParametersConverter));
            this.dcCommonCore = dcCommonCore ?? throw new ArgumentNullException(nameof(dcCommonCore));
            this.dcOrganizationProvider = dcOrganizationProvider ?? throw new ArgumentNullException(nameof(dcOrganizationProvider));
            this.settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
        }

        public BackgroundTaskData<DecryptedContentSendingBackgroundTaskData> GetFor(BackgroundTask task)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));

            // The parameters were written by the same converter when the task was created, so the
            // names used there must match for the ids to be read back.
            var parameters = decryptedContentSendingBackgroundTaskParametersConverter.ToDecryptedContentSendingBackgroundTaskParameters(task.Parameters.ToArray());
            var document = dcCommonCore.FindDocumentById(parameters.DocumentId);
            if (document == null && !settingsProvider.Settings.LandaNexAllowToDeleteLocalDC)
                throw new BackgroundTaskClientException(string.Format("Document with id '{0}' does not exist", parameters.DocumentId));

            // With deletion of local DCs allowed, a vanished document is not an error: the result
            // carries no data and false instead of true.
            if (document == null && settingsProvider.Settings.LandaNexAllowToDeleteLocalDC)
                return new BackgroundTaskData<DecryptedContentSendingBackgroundTaskData>(null, false);

            // Past the two checks above the document is never null, because every null case has
            // either thrown or returned.
            var dc = document.DC;
            if (dc == null)
                throw new BackgroundTaskClientException(string.Format("DC for document with id '{0}' does not exist", parameters.DocumentId));

            var organization = dcOrganizationProvider.FindOrganization(dc);
            if (organization == null)
                throw new BackgroundTaskClientException(string.Format("Organization for document with id '{0}' does not exist", parameters.DocumentId));

            // An organization whose id is Guid.Empty is rejected here even though the organization
            // itself was found.
            if (organization.OrganizationId == Guid.Empty)
                throw new BackgroundTaskClientException(string.Format("OrganizationId for document with id '{0}' is empty", parameters.DocumentId));

            var account = organization.Account;
            if (account == null)
                throw new BackgroundTaskClientException(string.Format("Account for document with id '{0}' does not exist", parameters.DocumentId));

            // All links were found, so the data is returned with true; the drive document id comes
            // straight from the task parameters.
            return new BackgroundTaskData<DecryptedContentSendingBackgroundTaskData>(new DecryptedContentSendingBackgroundTaskData(account, organization.OrganizationId, dc, parameters.TransactionId, document, parameters.DriveDocumentId), true);
        }

        private readonly IDecryptedContentSendingBackgroundTaskParametersConverter decryptedContentSendingBackgroundTaskParametersConverter;
        private readonly IDCCommonCore dcCommonCore;
        private readonly IDCOrganizationProvider dcOrganizationProvider;
        private readonly IKELiteCoreSettingsProvider settingsProvider;
    }
}
