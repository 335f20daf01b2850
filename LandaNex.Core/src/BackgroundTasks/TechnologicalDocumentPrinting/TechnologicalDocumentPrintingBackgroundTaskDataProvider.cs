/*
 * Builds the data for a printing run from a background task's stored parameters. It finds the
 * document by id, then walks to its container, the container's main document, the owning
 * organization and that organization's account, and wraps them together with print task info made
 * from the same task and parameters. Each missing link throws BackgroundTaskClientException naming
 * the document id, except that a missing document under the local-deletion setting yields data
 * marked not actual. The checks run in order, so the message names the first link that failed.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrintingBackgroundTaskDataProvider : ITechnologicalDocumentPrintingBackgroundTaskDataProvider
    {
        public TechnologicalDocumentPrintingBackgroundTaskDataProvider(
            [NotNull] IDCCommonCore dcCommonCore,
            [NotNull] IDCOrganizationProvider dcOrganizationProvider,
            [NotNull] ITechnologicalDocumentPrintTaskInfoFactory documentPrintTaskInfoFactory,
            [NotNull] ITechnologicalDocumentsPrintingBackgroundTaskParametersConverter documentsPrintingBackgroundTaskParametersConverter,
            [NotNull] IKELiteCoreSettingsProvider settingsProvider)
        {
            this.dcCommonCore = dcCommonCore ?? throw new ArgumentNullException(nameof(dcCommonCore));
            this.dcOrganizationProvider = dcOrganizationProvider ?? throw new ArgumentNullException(nameof(dcOrganizationProvider));
            this.documentPrintTaskInfoFactory = documentPrintTaskInfoFactory ?? throw new ArgumentNullException(nameof(documentPrintTaskInfoFactory));
            this.documentsPrintingBackgroundTaskParametersConverter = documentsPrintingBackgroundTaskParametersConverter ?? throw new ArgumentNullException(nameof(documentsPrintingBackgroundTaskParametersConverter));
            this.settingsProvider = settingsProvider ?? throw new ArgumentException(nameof(settingsProvider));
        }

        public BackgroundTaskData<TechnologicalDocumentPrintingBackgroundTaskData> GetFor(BackgroundTask task)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            // The parameters are converted once and feed both the document id and the print task
            // info factory, so both come from the same stored values.
            var taskParameters = documentsPrintingBackgroundTaskParametersConverter.ToBackgroundTaskParameters(task.Parameters);
            var documentId = taskParameters.DocumentId;
            var document = dcCommonCore.FindDocumentById(documentId);
            // With the setting off, a missing document is a client error; with it on, the result
            // has null data and IsActual false, which the printer treats as nothing to do.
            if (document == null)
            {
                if (!settingsProvider.Settings.LandaNexAllowToDeleteLocalDC)
                    throw new BackgroundTaskClientException($"Document with id '{documentId}' does not exist", null);
                else 
                {
                    if(settingsProvider.Settings.LandaNexAllowToDeleteLocalDC)
                        return new BackgroundTaskData<TechnologicalDocumentPrintingBackgroundTaskData>(null, false);
                }
            }

            var documentsContainer = document.DC;
            if (documentsContainer == null)
                throw new BackgroundTaskClientException($"DC for document with id '{documentId}' does not exist", null);
            var documentsContainerWithMainDocument = documentsContainer as IDCWithMainDocument;
            // The container must implement IDCWithMainDocument because its main document becomes
            // the report in the task data.
            if (!(documentsContainer is IDCWithMainDocument))
                throw new BackgroundTaskClientException($"DC for document with id '{documentId}' is not type of {nameof(IDCWithMainDocument)}", null);
            var mainDocument = documentsContainerWithMainDocument.MainDocument;
            if (mainDocument == null)
                throw new BackgroundTaskClientException($"DC for document with id '{documentId}' does not have main document", null);

            var organization = dcOrganizationProvider.FindOrganization(documentsContainer);
            if (organization == null)
                throw new BackgroundTaskClientException($"Organization for document with id '{documentId}' does not exist", null);
            // An organization whose id is Guid.Empty is rejected, so the built data never carries
            // an empty organization id.
            if (organization.OrganizationId == Guid.Empty)
                throw new BackgroundTaskClientException($"OrganizationId for document with id '{documentId}' is empty", null);
            var account = organization.Account;
            if (account == null)
                throw new BackgroundTaskClientException($"Account for document with id '{documentId}' does not exist", null);
            // The looked-up document becomes DocumentToPrint and the container's main document
            // becomes Report; these are the two documents whose drive information the validator
            // may remove.
            var data = new TechnologicalDocumentPrintingBackgroundTaskData(account, organization.OrganizationId, documentsContainer, document, mainDocument, documentPrintTaskInfoFactory.Create(task, taskParameters));
            return new BackgroundTaskData<TechnologicalDocumentPrintingBackgroundTaskData>(data, true);
        }

        private readonly IDCCommonCore dcCommonCore;
        private readonly IDCOrganizationProvider dcOrganizationProvider;
        private readonly ITechnologicalDocumentPrintTaskInfoFactory documentPrintTaskInfoFactory;
        private readonly ITechnologicalDocumentsPrintingBackgroundTaskParametersConverter documentsPrintingBackgroundTaskParametersConverter;
        private readonly IKELiteCoreSettingsProvider settingsProvider;
    }
}
