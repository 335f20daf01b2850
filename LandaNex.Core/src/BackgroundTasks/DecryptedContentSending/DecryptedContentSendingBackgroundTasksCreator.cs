/*
 * Creates and saves decrypted-content sending background tasks, one per encrypted document that
 * still lacks decrypted content. Four entry points take the documents from different sources: an
 * extern package, a transaction, a documents provider with the package as fallback, or a whole
 * docflow limited to documents stored in a DC. Each entry point first checks that the feature is
 * enabled for the account and organization. Every task is saved through TrySaveTask, which logs
 * and returns null on failure, so callers drop that task and keep the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using KE.API.TransportObjects.TransportPackage;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DCApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public class DecryptedContentSendingBackgroundTasksCreator : IDecryptedContentSendingBackgroundTasksCreator
    {
        public DecryptedContentSendingBackgroundTasksCreator([NotNull] IDecryptedContentSendingOpportunityChecker decryptedContentSendingOpportunityChecker,
                                                             [NotNull] IDecryptedContentSendingBackgroundTaskParametersConverter decryptedContentSendingBackgroundTaskParametersConverter,
                                                             [NotNull] IDocumentsProvider documentsProvider, [NotNull] IBackgroundTaskManager backgroundTaskManager)
        {
            this.decryptedContentSendingOpportunityChecker = decryptedContentSendingOpportunityChecker ?? throw new ArgumentNullException(nameof(decryptedContentSendingOpportunityChecker));
            this.decryptedContentSendingBackgroundTaskParametersConverter = decryptedContentSendingBackgroundTaskParametersConverter ?? throw new ArgumentNullException(nameof(decryptedContentSendingBackgroundTaskParametersConverter));
            this.documentsProvider = documentsProvider ?? throw new ArgumentNullException(nameof(documentsProvider));
            this.backgroundTaskManager = backgroundTaskManager ?? throw new ArgumentNullException(nameof(backgroundTaskManager));
        }

        /// <summary>
        /// Uses only the extern package: every document whose encryption is not None gets a task,
        /// without checking whether decrypted content already exists.
        /// </summary>
        public BackgroundTask[] CreateSafely(IAccount account, Guid organizationId, DCType dcType, Guid dcId, Guid transactionId, ExternPackage externPackage)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (externPackage == null)
                throw new ArgumentNullException(nameof(externPackage));
            // A disabled feature yields an empty array rather than null, so callers can iterate
            // the result directly.
            if (!IsFeatureEnabledFor(account, organizationId))
                return new BackgroundTask[0];

            // ToArray forces the lazy query, so the tasks are saved during this call and not when
            // the result is read.
            return GetEncryptedDocuments(externPackage)
                   .Select(document => TrySaveTask(account, organizationId, dcType, dcId, transactionId, document.Id))
                   .Where(task => task != null)
                   .ToArray();
        }

        /// <summary>
        /// Selects documents of the transaction that have no decrypted content address yet and are
        /// encrypted; for example, three documents where one is unencrypted and one already has
        /// DecryptedContentUri yield at most one task.
        /// </summary>
        public BackgroundTask[] Create(IAccount account, PackageInfo packageInfo, LandaNexTransaction transaction)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (packageInfo == null)
                throw new ArgumentNullException(nameof(packageInfo));
            // The explicit null check on OrganizationId comes before GetOrganizationId reads it,
            // so a missing id is reported as an ArgumentException naming packageInfo.
            if (packageInfo.OrganizationId == null)
                throw new ArgumentException("OrganizationId in packageInfo can not be null", nameof(packageInfo));
            if (transaction == null)
                throw new ArgumentNullException(nameof(transaction));

            var organizationId = packageInfo.GetOrganizationId();
            if (!IsFeatureEnabledFor(account, organizationId))
                return new BackgroundTask[0];

            return transaction
                   .Documents
                   .Where(document => document.DecryptedContentUri == null && document.EncryptionType != Docflows.Models.Types.EncryptionType.None)
                   .Select(x => x.Id)
                   .Select(documentId => TrySaveTask(account, organizationId, packageInfo.DCType, packageInfo.DCId, transaction.Id, documentId))
                   .Where(task => task != null)
                   .ToArray();
        }

        /// <summary>
        /// Asks the documents provider which documents of this package still lack decrypted content
        /// and falls back to the package's encrypted documents when that query fails; the package
        /// id serves as the transaction id.
        /// </summary>
        public BackgroundTask[] Create(IAccount account, PackageInfo packageInfo, ExternPackage externPackage)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (packageInfo == null)
                throw new ArgumentNullException(nameof(packageInfo));
            if (packageInfo.OrganizationId == null)
                throw new ArgumentException("OrganizationId in packageInfo can not be null", nameof(packageInfo));
            if (externPackage == null)
                throw new ArgumentNullException(nameof(externPackage));

            var organizationId = packageInfo.GetOrganizationId();
            var transactionId = packageInfo.PackageId;

            if (!IsFeatureEnabledFor(account, organizationId))
                return new BackgroundTask[0];

            return GetIdsDocumentsWithoutDecryptedContent(account, organizationId, packageInfo.DCType, packageInfo.DCId, transactionId, externPackage)
                   .Select(documentId => TrySaveTask(account, organizationId, packageInfo.DCType, packageInfo.DCId, transactionId, documentId))
                   .Where(task => task != null)
                   .ToArray();
        }

        /// <summary>
        /// Walks every transaction of the docflow and creates tasks for encrypted documents without
        /// decrypted content, but only for documents whose ids are among those the DC's
        /// GetDocuments returns.
        /// </summary>
        public IEnumerable<BackgroundTask> Create(IAccount account, IDC dc, LandaNexDocflow docflow)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if (!IsFeatureEnabledFor(account, docflow.OrganizationId))
                return new BackgroundTask[0];

            // A HashSet keeps the per-document membership test cheap; with no stored documents no
            // document can qualify, so the method returns early.
            var idsInDB = new HashSet<Guid>(dc.GetDocuments().Select(x => x.Id));
            if (idsInDB.Count == 0)
                return new BackgroundTask[0];
            var tasks = new List<BackgroundTask>();
            foreach (var transaction in docflow.Transactions)
            {
                var taskForTransaction = transaction.Documents
                                                    .Where(x => idsInDB.Contains(x.Id))
                                                    .Where(x => x.DecryptedContentUri == null && x.EncryptionType != Docflows.Models.Types.EncryptionType.None)
                                                    .Select(x => TrySaveTask(account, docflow.OrganizationId, dc.DCType, dc.Id, transaction.Id, x.Id))
                                                    .Where(task => task != null);
                // AddRange enumerates the lazy query at once, so each transaction's tasks are
                // saved inside this loop.
                tasks.AddRange(taskForTransaction);
            }
            return tasks;
        }

        /// <summary>
        /// A failing feature check is logged and treated as enabled, so tasks are still created
        /// rather than skipped.
        /// </summary>
        private bool IsFeatureEnabledFor(IAccount account, Guid organizationId)
        {
            try
            {
                return decryptedContentSendingOpportunityChecker.IsFeatureEnabledFor(account, organizationId);
            }
            catch (Exception ex)
            {
                log.Error(
                    $"Error while trying to check that sending decrypted content feature is enabled for account '{account.GetAccountKey()}' and organization with id '{organizationId}'", ex);
                return true;
            }
        }

        /// <summary>
        /// On success the ids come from the provider; if the provider call throws, the error is
        /// logged and all encrypted documents of the extern package are used instead, without
        /// filtering by decrypted content.
        /// </summary>
        private IEnumerable<Guid> GetIdsDocumentsWithoutDecryptedContent(IAccount account, Guid organizationId, DCType dcType, Guid dcId, Guid transactionId, ExternPackage externPackage)
        {
            try
            {
                return documentsProvider.GetDocumentsWithoutDecryptedContent(account, organizationId, dcType, dcId, transactionId).Select(x => x.Id);
            }
            catch (Exception ex)
            {
                log.Error($"Error while trying to get documents without decrypted content. " +
                          $"[Account: '{account.GetAccountKey()}', OrganizationId: '{organizationId}', DCType: '{dcType}', DCId: '{dcId}', TransactionId: '{transactionId}']", ex);
                return GetEncryptedDocuments(externPackage).Select(x => x.Id);
            }
        }

        /// <summary>
        /// Builds one task bound to the handler type, stores the transaction and document ids plus
        /// a newly generated drive document id, and saves it. Any failure in conversion or saving
        /// is logged with the full context and turned into null, which every caller filters out.
        /// </summary>
        private BackgroundTask TrySaveTask(IAccount account, Guid organizationId, DCType dcType, Guid dcId, Guid transactionId, Guid documentId)
        {
            try
            {
                var backgroundTask = new BackgroundTask(taskHandlerType, 0);
                // A fresh DriveDocumentId is generated per task, so two tasks for the same
                // document get different drive document ids.
                var parameters = new DecryptedContentSendingBackgroundTaskParameters
                    {
                        TransactionId = transactionId,
                        DocumentId = documentId,
                        DriveDocumentId = Guid.NewGuid(),
                    };
                // Parameters are set before SaveOrUpdate so the stored task carries them for the
                // data provider to read back.
                backgroundTask.SetParameters(decryptedContentSendingBackgroundTaskParametersConverter.ToDictionary(parameters));
                backgroundTaskManager.SaveOrUpdate(backgroundTask);
                return backgroundTask;
            }
            catch (Exception ex)
            {
                log.Error("Error while trying to save task with handler " +
                          $"'{taskHandlerType}'. [Account: '{account.GetAccountKey()}', OrganizationId: '{organizationId}', DCType: '{dcType}', DCId: " +
                          $"'{dcId}', TransactionId: " +
                          $"'{transactionId}', DocumentId: '{documentId}']", ex);
                return null;
            }
        }

        /// <summary>
        /// Encryption is judged only by the package document's EncryptionType, and anything other
        /// than None counts as encrypted.
        /// </summary>
        private IEnumerable<ExternPackageDocument> GetEncryptedDocuments(ExternPackage externPackage)
        {
            return externPackage
                   .Documents
                   .Where(x => x.EncryptionType != KE.API.TransportObjects.ExternEncryptionEnum.None);
        }

        /// <summary>
        /// Every task records this handler type, which ties it to
        /// DecryptedContentSendingBackgroundTaskHandler.
        /// </summary>
        private static readonly Type taskHandlerType = typeof(DecryptedContentSendingBackgroundTaskHandler);
        private readonly IDecryptedContentSendingOpportunityChecker decryptedContentSendingOpportunityChecker;
        private readonly IDecryptedContentSendingBackgroundTaskParametersConverter decryptedContentSendingBackgroundTaskParametersConverter;
        private readonly IDocumentsProvider documentsProvider;
        private readonly IBackgroundTaskManager backgroundTaskManager;
        private static readonly ILog log = LogManager.GetLogger("");
    }
}
