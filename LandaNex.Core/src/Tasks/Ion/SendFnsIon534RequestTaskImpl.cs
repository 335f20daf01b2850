/*
 * Sends an ION 534 request circulation through the extern API and records the server's send-date
 * confirmation. Execute gathers the AUO, signing certificate, encryption certificates and allowed
 * thumbprints, then builds and sends the package with a description. After that it submits metrics
 * and loads the date-confirmation package, which must carry a transaction id. The confirmation is
 * then received, the last-change time, status and received-package record are updated in that
 * order, and background tasks for decrypted content are queued. The circulation object passed in
 * is updated in place and returned.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using KE.API.ExternApiService;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    public class SendFnsIon534RequestTaskImpl : ISendFnsIon534RequestTaskImpl
    {
        public SendFnsIon534RequestTaskImpl([NotNull] IWebTransportFactory webTransportFactory, [NotNull] IFns534IonExternPackageGenerator packageGenerator, [NotNull] IDocflowDescriptionFactory<KE.API.TransportObjects.DocflowDescriptions.IonDocflowDescription, IFnsIonDC> descriptionFactory,
                                            [NotNull] IDateConfirmationPackageLoader<KE.API.TransportObjects.Docflows.ExternIon534Docflow> dateConfirmationPackageLoader,
                                            [NotNull] IDateConfirmationReceiver<IFnsIonDC> dateConfirmationReceiver,
                                            [NotNull] IReceivedPackageManager receivedPackageManager,
                                            [NotNull] IDCStatusUpdater<IFnsIonDC> statusUpdater, [NotNull] IAUOFromDCExtractor auoExtractor, [NotNull] ISignCertificateCachedProvider signCertificateCachedProvider,
                                            [NotNull] IDecryptedContentSendingBackgroundTasksCreationService backgroundTasksCreationService, [NotNull] ISentDCMetricsSender metricsSender, [NotNull] IFnsIonManager ionManager,
                                            [NotNull] IEncryptionCertificatesProviderSelector encryptionCertificatesProviderSelector,
                                            [NotNull] IUsersCertificatesGetter usersCertificatesGetter)
        {
            // Every dependency is required, and a null argument fails at construction rather than
            // midway through a send.
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException(nameof(webTransportFactory));
            this.packageGenerator = packageGenerator ?? throw new ArgumentNullException(nameof(packageGenerator));
            this.descriptionFactory = descriptionFactory ?? throw new ArgumentNullException(nameof(descriptionFactory));
            this.dateConfirmationPackageLoader = dateConfirmationPackageLoader ?? throw new ArgumentNullException(nameof(dateConfirmationPackageLoader));
            this.dateConfirmationReceiver = dateConfirmationReceiver ?? throw new ArgumentNullException(nameof(dateConfirmationReceiver));
            this.receivedPackageManager = receivedPackageManager ?? throw new ArgumentNullException(nameof(receivedPackageManager));
            this.statusUpdater = statusUpdater ?? throw new ArgumentNullException(nameof(statusUpdater));
            this.auoExtractor = auoExtractor ?? throw new ArgumentNullException(nameof(auoExtractor));
            this.signCertificateCachedProvider = signCertificateCachedProvider ?? throw new ArgumentNullException(nameof(signCertificateCachedProvider));
            this.backgroundTasksCreationService = backgroundTasksCreationService ?? throw new ArgumentNullException(nameof(backgroundTasksCreationService));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.ionManager = ionManager ?? throw new ArgumentNullException(nameof(ionManager));
            this.encryptionCertificatesProviderSelector = encryptionCertificatesProviderSelector ?? throw new ArgumentNullException(nameof(encryptionCertificatesProviderSelector));
            this.usersCertificatesGetter = usersCertificatesGetter ?? throw new ArgumentNullException(nameof(usersCertificatesGetter));
        }

        public IFnsIonDC Execute(IAccount account, IFnsIonDC dc)
        {
            var externApiService = webTransportFactory.CreateExternApiService(account);
            var docflowService = externApiService.Fns534IonService;
            var auo = auoExtractor.GetAuo(dc);
            var certificate = signCertificateCachedProvider.GetCertificate(account, dc);
            // The selector picks a provider per circulation. Its certificates are converted to
            // X509 so that the package generator can encrypt for each recipient.
            var encryptionCertificates = encryptionCertificatesProviderSelector.SelectFor(dc).GetEncryptionCertificates(dc).Select(x => x.GetX509Certificate()).ToArray();
            var thumbprint = certificate.GetThumbprint();
            // Only the keys of the group-certificate map are used, as the set of thumbprints
            // passed to the send call.
            var allowedThumbprints = usersCertificatesGetter.GetGroupCertificatesFor(dc).Keys;
            // The package is signed with the same certificate whose thumbprint is sent below, and
            // it is reused later for the background tasks.
            var externPackage = packageGenerator.CreatePackage(dc, certificate, encryptionCertificates);
            var description = descriptionFactory.CreateDescription(dc);
            // This is the network send, and an exception here leaves the later bookkeeping steps
            // undone.
            var docflow = docflowService.SendDocflow(account.PortalUserId, auo, externPackage, description, thumbprint, allowedThumbprints);
            // Metrics are submitted with the status the circulation has before the status update
            // further down.
            metricsSender.TrySubmitDCMetrics(dc, dc.Status.ToString());
            // The date-confirmation package is fetched from the docflow just returned, using the
            // same certificate and the load-content service.
            var datePackage = dateConfirmationPackageLoader.LoadPackage(certificate, docflow, docflowService, externApiService.LoadContentService);
            // A missing transaction id is treated as a failed send. At that point the docflow has
            // already been sent but nothing has been recorded locally.
            if (!datePackage.TransactionId.HasValue)
                throw new ApplicationException($"В случае успешного приема запроса ИОН сервер должен выдать подтверждение даты отправки. Идентификатор ДО: '{dc.Id}'.");
            var transactionId = datePackage.TransactionId.Value;
            // A missing date falls back to the minimal database date, so the last-change update
            // below always gets a value.
            var transactionDate = datePackage.TransactionDate ?? DateTimeExtensions.MinimalDbDateTime;
            // The confirmation is received before the status update, so the status updater sees
            // the new confirmation.
            dateConfirmationReceiver.ReceiveDateConfirmation(datePackage, transactionId, transactionDate, dc, certificate);
            ionManager.UpdateLastChangeDateTimeUTC(dc, transactionDate);
            statusUpdater.UpdateDCStatus(dc);
            // The transaction id is recorded as received for this circulation.
            receivedPackageManager.Add(transactionId, dc);
            // The background tasks come last, so they are queued only after all bookkeeping has
            // succeeded.
            CreateBackgroundTasks(account, auo, dc, transactionId, externPackage);
            return dc;
        }

        private void CreateBackgroundTasks(IAccount account, KE.API.AUO auo, IFnsIonDC dc, Guid transactionId, ExternPackage externPackage)
        {
            // Only the organization part of the AUO is passed on.
            backgroundTasksCreationService.CreateForDCSendingSafely(account, auo.Org, dc, transactionId, externPackage);
        }

        private readonly IWebTransportFactory webTransportFactory;
        private readonly IFns534IonExternPackageGenerator packageGenerator;
        private readonly IDocflowDescriptionFactory<KE.API.TransportObjects.DocflowDescriptions.IonDocflowDescription, IFnsIonDC> descriptionFactory;
        private readonly IDateConfirmationPackageLoader<KE.API.TransportObjects.Docflows.ExternIon534Docflow> dateConfirmationPackageLoader;
        private readonly IDateConfirmationReceiver<IFnsIonDC> dateConfirmationReceiver;
        private readonly IReceivedPackageManager receivedPackageManager;
        private readonly IDCStatusUpdater<IFnsIonDC> statusUpdater;
        private readonly IAUOFromDCExtractor auoExtractor;
        private readonly ISignCertificateCachedProvider signCertificateCachedProvider;
        private readonly IDecryptedContentSendingBackgroundTasksCreationService backgroundTasksCreationService;
        private readonly ISentDCMetricsSender metricsSender;
        private readonly IFnsIonManager ionManager;
        private readonly IEncryptionCertificatesProviderSelector encryptionCertificatesProviderSelector;
        private readonly IUsersCertificatesGetter usersCertificatesGetter;
    }
}
