/*
 * Turns a stored background task into the data needed to send a PFR document's decrypted content,
 * or reports that the task needs no more work. It reads the document id from the task parameters
 * and loads the document. It then walks from the document to its DC, the DC's organization and
 * that organization's account, throwing BackgroundTaskClientException at each missing link. The
 * returned IsActual flag is false, with null data, when the document is gone and local deletion is
 * allowed, or when its content was already sent. Callers must check IsActual before reading Data.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public class PfrDecryptedContentSendingBackgroundTaskDataProvider : IPfrDecryptedContentSendingBackgroundTaskDataProvider
    {
        private readonly IPfrDecryptedContentSendingBackgroundTaskParametersConverter parametersConverter;
        private readonly IDCCommonCore                                                dcCommonCore;
        private readonly IKELiteCoreSettingsProvider                                  settingsProvider;
        private readonly IDCOrganizationProvider dcOrganizationProvider;

        public PfrDecryptedContentSendingBackgroundTaskDataProvider([NotNull] IPfrDecryptedContentSendingBackgroundTaskParametersConverter parametersConverter,
                                                                    [NotNull] IDCCommonCore                                                dcCommonCore,
                                                                    [NotNull] IKELiteCoreSettingsProvider                                  settingsProvider,
                                                                    [NotNull]IDCOrganizationProvider dcOrganizationProvider)
        {
            this.parametersConverter = parametersConverter ?? throw new ArgumentNullException(nameof(parametersConverter));
            this.dcCommonCore        = dcCommonCore        ?? throw new ArgumentNullException(nameof(dcCommonCore));
            this.settingsProvider    = settingsProvider    ?? throw new ArgumentNullException(nameof(settingsProvider));
            this.dcOrganizationProvider = dcOrganizationProvider ?? throw new ArgumentNullException(nameof(dcOrganizationProvider));
        }

        public BackgroundTaskData<PfrDecryptedContentSendingBackgroundTaskData> GetFor([NotNull] BackgroundTask task)
        {
            if(task == null)
                throw new ArgumentNullException(nameof(task));
            // ToArray copies the parameters into an array before conversion, so the converter
            // enumerates a fixed snapshot.
            var parameters = parametersConverter.ToParameters(task.Parameters.ToArray());
            var id         = parameters.DocumentId;
            var document   = dcCommonCore.FindDocumentById(id);
            // A missing document is an error only when the setting forbids deleting local DCs;
            // when deletion is allowed, the task is reported as no longer actual. The two checks
            // cover both values of the flag, so a null document never reaches the cast below.
            if(document == null)
            {
                if(!settingsProvider.Settings.LandaNexAllowToDeleteLocalDC)
                {
                    throw new BackgroundTaskClientException($"Document with id '{id}' does not exist");
                }

                if(settingsProvider.Settings.LandaNexAllowToDeleteLocalDC)
                {
                    return new BackgroundTaskData<PfrDecryptedContentSendingBackgroundTaskData>(null, false);
                }
            }

            // The document must implement IHasDecryptedContentSentSign; any other document type is
            // rejected as a client error.
            var hasDecryptedContentSent = document as IHasDecryptedContentSentSign;

            if(hasDecryptedContentSent == null)
            {
                throw new BackgroundTaskClientException($"Document with id '{id}' is not of type that has decrypted content sent sign.");
            }

            // Content already sent: the task is finished without sending it again.
            if(hasDecryptedContentSent.HasDecryptedContentSent)
            {
                return new BackgroundTaskData<PfrDecryptedContentSendingBackgroundTaskData>(null, false);
            }

            var dc                                                                                = hasDecryptedContentSent.DC;
            if(dc == null) throw new BackgroundTaskClientException($"DC for document with id '{id}' does not exist");
            var organization = dcOrganizationProvider.FindOrganization(dc);
            if(organization == null) throw new BackgroundTaskClientException($"Organization for document with id '{id}' does not exist");
            // An organization with an empty Guid id is rejected as well as a missing one, because
            // that id is passed on in the task data.
            if(organization.OrganizationId == Guid.Empty) throw new BackgroundTaskClientException($"OrganizationId for document with id '{id}' is empty");
            var account = organization.Account;
            if(account == null) throw new BackgroundTaskClientException($"Account for document with id '{id}' does not exist");

            // True marks the data actual; the document carrying the sent sign is the one that will
            // be sent.
            return new BackgroundTaskData<PfrDecryptedContentSendingBackgroundTaskData>(new PfrDecryptedContentSendingBackgroundTaskData(account, organization.OrganizationId, dc, hasDecryptedContentSent), true);
        }
    }
}
