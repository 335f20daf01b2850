/*
 * Turns a request to send decrypted content into background tasks and submits one metric event for
 * each task. Each public method first rejects null reference arguments. It then asks the task
 * creator for the tasks and loops over them, passing each task to the metrics sender with the
 * exchange's type, id, organization and documents. The sending path labels events as exchange
 * sending, and the three requesting overloads label them as requesting. The exchange manager is
 * used only to look up documents when the caller passes a package description instead of the
 * exchange itself.
 */
using System;
using KE.API.TransportObjects.TransportPackage;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    /// <summary>
    /// Creates decrypted-content upload tasks and submits a creation metric for each task created.
    /// </summary>
    public class DecryptedContentSendingBackgroundTasksCreationService : IDecryptedContentSendingBackgroundTasksCreationService
    {
        /// <summary>
        /// All three collaborators are required, and a null one is rejected with
        /// ArgumentNullException naming the parameter, so the methods below use the fields without
        /// further checks.
        /// </summary>
        public DecryptedContentSendingBackgroundTasksCreationService([NotNull] IDecryptedContentSendingBackgroundTasksCreator decryptedContentSendingBackgroundTasksCreator, 
                                                                     [NotNull] IDCManager dcManager, [NotNull] IDecryptedContentSendingMetricsSender metricsSender)
        {
            this.decryptedContentSendingBackgroundTasksCreator = decryptedContentSendingBackgroundTasksCreator ?? throw new ArgumentNullException(nameof(decryptedContentSendingBackgroundTasksCreator));
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        /// <summary>
        /// Each created task gets a metric event labelled as exchange sending, along with the
        /// exchange's current documents.
        /// </summary>
        public void CreateForDCSendingSafely(IAccount account, Guid organizationId, IDC dc, Guid transactionId, ExternPackage externPackage)
        {
            // Only reference arguments are checked; organizationId and transactionId are Guids, so
            // Guid.Empty passes through unchanged.
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }
            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }
            if (externPackage == null)
            {
                throw new ArgumentNullException(nameof(externPackage));
            }
            // This path uses CreateSafely; the requesting overloads call Create.
            var backgroundTasks = decryptedContentSendingBackgroundTasksCreator.CreateSafely(account, organizationId, dc.DCType, dc.Id, transactionId, externPackage);
            // An empty result submits no metrics, and if the creator throws, nothing is submitted
            // for this call. dc.GetDocuments() is evaluated inside the loop, once per task, while
            // the requesting overloads fetch the documents once before looping.
            foreach (var backgroundTask in backgroundTasks)
            {
                metricsSender.SubmitCreateTaskEvent(account, organizationId, dc.DCType, dc.Id, dc.GetDocuments(), backgroundTask, MetricsConstant.Event.Label.DCSending);
            }
        }

        /// <summary>
        /// The exchange may not exist locally yet, so its documents are looked up by id and an
        /// empty list is used when it is not found.
        /// </summary>
        public void CreateForDCRequesting(IAccount account, PackageInfo packageInfo, ExternPackage externPackage)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }
            if (packageInfo == null)
            {
                throw new ArgumentNullException(nameof(packageInfo));
            }
            if (externPackage == null)
            {
                throw new ArgumentNullException(nameof(externPackage));
            }
            // Tasks are created before the document lookup, so if FindDC or GetDocuments throws,
            // the tasks already exist but no metric is submitted for them.
            var backgroundTasks = decryptedContentSendingBackgroundTasksCreator.Create(account, packageInfo, externPackage);
            // A missing exchange still produces metrics for every task, only without documents.
            var documents = dcManager.FindDC(packageInfo.DCId)?.GetDocuments() ?? Array.Empty<IDocument>();
            foreach (var backgroundTask in backgroundTasks)
            {
                // Organization, type and id all come from the package info rather than from a
                // loaded exchange, so the metric carries them even when FindDC returned null.
                metricsSender.SubmitCreateTaskEvent(account, packageInfo.GetOrganizationId(), packageInfo.DCType, packageInfo.DCId, documents, backgroundTask, MetricsConstant.Event.Label.DCRequesting);
            }
        }

        /// <summary>
        /// Same as the package overload, but the tasks are built from a server transaction.
        /// </summary>
        public void CreateForDCRequesting(IAccount account, PackageInfo packageInfo, LandaNexTransaction transaction)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }
            if (packageInfo == null)
            {
                throw new ArgumentNullException(nameof(packageInfo));
            }
            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }
            // Differs from the package overload only in the argument passed to Create; the
            // document lookup and metric submission are the same.
            var backgroundTasks = decryptedContentSendingBackgroundTasksCreator.Create(account, packageInfo, transaction);
            var documents = dcManager.FindDC(packageInfo.DCId)?.GetDocuments() ?? Array.Empty<IDocument>();
            foreach (var backgroundTask in backgroundTasks)
            {
                metricsSender.SubmitCreateTaskEvent(account, packageInfo.GetOrganizationId(), packageInfo.DCType, packageInfo.DCId, documents, backgroundTask, MetricsConstant.Event.Label.DCRequesting);
            }
        }

        /// <summary>
        /// The exchange is already known here, so its documents and the organization are taken from
        /// it and the docflow directly.
        /// </summary>
        public void CreateForDCRequesting(IAccount account, IDC dc, LandaNexDocflow docflow)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }
            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }
            if (docflow == null)
            {
                throw new ArgumentNullException(nameof(docflow));
            }
            // No lookup through the exchange manager is needed here. The organization id comes
            // from docflow.OrganizationId, and, as in the sending path, GetDocuments is called
            // once per task.
            var backgroundTasks = decryptedContentSendingBackgroundTasksCreator.Create(account, dc, docflow);
            foreach (var backgroundTask in backgroundTasks)
            {
                metricsSender.SubmitCreateTaskEvent(account, docflow.OrganizationId, dc.DCType, dc.Id, dc.GetDocuments(), backgroundTask, MetricsConstant.Event.Label.DCRequesting);
            }
        }

        /// <summary>
        /// Set once in the constructor and non-null from then on.
        /// </summary>
        private readonly IDecryptedContentSendingBackgroundTasksCreator decryptedContentSendingBackgroundTasksCreator;
        private readonly IDCManager dcManager;
        private readonly IDecryptedContentSendingMetricsSender metricsSender;
    }
}
