/*
 * Sends a stat report circulation through the extern API and records the outcome. Execute builds
 * the signing certificate and the encryption certificates, generates the package and sends it as a
 * new docflow. It then reads the report transaction back, requires a date-confirmation document in
 * it, loads that document and passes it to the date confirmation receiver. Afterwards the
 * circulation is marked Sent with the confirmation date as its last change time, the transaction
 * id is registered and background tasks for decrypted content are created.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using KE.API;
using KE.API.ExternApiService;
using KE.API.TransportObjects;
using KE.API.TransportObjects.DocflowDescriptions;
using KE.API.TransportObjects.Docflows;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public class SendStatReportTaskImpl : ISendStatReportTaskImpl
    {
        /// <summary>
        /// Used twice: as the precondition checked in GetDateConfirmationTransaction and as the
        /// filter for what the package loader fetches.
        /// </summary>
        private const string DateConfirmationDocumentType = "urn:document:statreport-date-confirmation";
        
        private readonly IWebTransportFactory webTransportFactory;
        private readonly IStatReportPackageGenerator packageGenerator;
        private readonly IStatDateConfirmationReceiver dateConfirmationReceiver;
        private readonly IExternDocumentContentRetriever documentContentRetriever;
        private readonly IReceivedPackageManager receivedPackageManager;
        private readonly IStatReportDCManager reportManager;
        private readonly IDocflowDescriptionFactory<ExternStatReportDescription, IStatReportDC> reportDescriptionFactory;
        private readonly ISignCertificateCachedProvider signCertificateCachedProvider;
        private readonly IAUOFromDCExtractor auoExtractor;
        private readonly IDecryptedContentSendingBackgroundTasksCreationService backgroundTasksCreationService;
        private readonly ISentDCMetricsSender metricsSender;
        private readonly IEncryptionCertificatesProviderSelector encryptionCertificatesProviderSelector;

        public SendStatReportTaskImpl(
            [NotNull] IWebTransportFactory webTransportFactory,
            [NotNull] IStatReportPackageGenerator packageGenerator,
            [NotNull] IStatDateConfirmationReceiver dateConfirmationReceiver,
            [NotNull] IExternDocumentContentRetriever documentContentRetriever,
            [NotNull] IReceivedPackageManager receivedPackageManager,
            [NotNull] IStatReportDCManager reportManager,
            [NotNull] IDocflowDescriptionFactory<ExternStatReportDescription, IStatReportDC> reportDescriptionFactory,
            [NotNull] ISignCertificateCachedProvider signCertificateCachedProvider,
            [NotNull] IAUOFromDCExtractor auoExtractor,
            [NotNull] IDecryptedContentSendingBackgroundTasksCreationService backgroundTasksCreationService,
            [NotNull] ISentDCMetricsSender metricsSender,
            [NotNull] IEncryptionCertificatesProviderSelector encryptionCertificatesProviderSelector)
        {
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException(nameof(webTransportFactory));
            this.packageGenerator = packageGenerator ?? throw new ArgumentNullException(nameof(packageGenerator));
            this.dateConfirmationReceiver = dateConfirmationReceiver ?? throw new ArgumentNullException(nameof(dateConfirmationReceiver));
            this.documentContentRetriever = documentContentRetriever ?? throw new ArgumentNullException(nameof(documentContentRetriever));
            this.receivedPackageManager = receivedPackageManager ?? throw new ArgumentNullException(nameof(receivedPackageManager));
            this.reportManager = reportManager ?? throw new ArgumentNullException(nameof(reportManager));
            this.reportDescriptionFactory = reportDescriptionFactory ?? throw new ArgumentNullException(nameof(reportDescriptionFactory));
            this.signCertificateCachedProvider = signCertificateCachedProvider ?? throw new ArgumentNullException(nameof(signCertificateCachedProvider));
            this.auoExtractor = auoExtractor ?? throw new ArgumentNullException(nameof(auoExtractor));
            this.backgroundTasksCreationService = backgroundTasksCreationService ?? throw new ArgumentNullException(nameof(backgroundTasksCreationService));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.encryptionCertificatesProviderSelector = encryptionCertificatesProviderSelector ?? throw new ArgumentNullException(nameof(encryptionCertificatesProviderSelector));
        }

        public IStatReportDC Execute(IStatReportDC dc, IAccount account)
        {
            // One extern API service per call, for this account. Its StatReportService both sends
            // the docflow and reads the transaction back.
            var externApiService = webTransportFactory.CreateExternApiService(account);
            var statReportService = externApiService.StatReportService;

            // The auo is sent with the docflow and later supplies the Org for the background
            // tasks.
            var auo = auoExtractor.GetAuo(dc);
            var cryptographyProviderCertificate = signCertificateCachedProvider.GetCertificate(account, dc);
            // Encryption certificates come from the provider selected for this circulation and are
            // converted to X509 certificates for the package generator.
            var certificatesProvider = new CertificatesProvider(encryptionCertificatesProviderSelector.SelectFor(dc).GetEncryptionCertificates(dc).Select(x => x.GetX509Certificate()).ToArray());
            var statPackage = packageGenerator.CreateReportPackage(dc, cryptographyProviderCertificate, certificatesProvider);

            // Sends with the portal user id, the auo, the package, the description and the signer
            // certificate's thumbprint.
            var docflow = statReportService.SendDocflow(
                account.PortalUserId, auo,
                statPackage,
                CreateReportDescription(dc),
                cryptographyProviderCertificate.GetThumbprint());

            // Metrics are submitted with the status the circulation has at this moment, which is
            // before ChangeStatus below sets it to Sent.
            metricsSender.TrySubmitDCMetrics(dc, dc.Status.ToString());

            var dateConfirmationTransaction = GetDateConfirmationTransaction(docflow, statReportService);
            // This id identifies the report transaction both in the received package registration
            // and in the background tasks.
            var reportTransactionId = dateConfirmationTransaction.Id.GuidValue;

            // A missing date becomes DateTime.MinValue, which is then used as both the receive
            // time and the last change time.
            var sendTime = dateConfirmationTransaction.Date ?? DateTime.MinValue;

            var packageLoader = new ExternPackageLoader(externApiService.LoadContentService, statReportService, documentContentRetriever);

            // Only documents of the date-confirmation type are loaded from the transaction.
            var package = packageLoader.LoadPackage(ExternDocFlowEnum.Stat, dateConfirmationTransaction, cryptographyProviderCertificate,
                                                    doc => doc.Type == DateConfirmationDocumentType);

            // Nothing here catches exceptions. If receiving the confirmation throws, ChangeStatus,
            // the date update, the registration and the background tasks are not reached.
            dateConfirmationReceiver.Receive(dc, package, sendTime, cryptographyProviderCertificate);
            reportManager.ChangeStatus(dc, StatReportDCStatus.Sent);
            reportManager.UpdateLastChangeDateTimeUTC(dc, sendTime);
            receivedPackageManager.Add(reportTransactionId, dc);
            CreateBackgroundTasks(account, auo, dc, reportTransactionId, statPackage);

            // Returns the same instance that was passed in.
            return dc;
        }

        private ExternTransaction GetDateConfirmationTransaction(ExternStatReportDocflow docflow,
                                                                 IExternApiDocflowService docflowService)
        {
            // The link is found by the report transaction URN, the same one
            // RequestExternApiStatPackageJob treats as initial.
            var reportTransactionLink = docflow.GetTransationLink("urn:transaction:statreport-report");

            var transaction = docflowService.GetDocflowTransaction(reportTransactionLink);
            // A transaction without a date-confirmation document counts as a failed acceptance,
            // and the message includes the docflow id.
            if (transaction.Documents.FirstOrDefault(d => d.Type == DateConfirmationDocumentType) == null)
                throw new ApplicationException(string.Format("В случае успешного приема отчета сервер должен выдать подтверждение даты отправки. Идентификатор ДО: {0}.", transaction.Docflow.GuidValue));
            return transaction;
        }

        private ExternStatReportDescription CreateReportDescription(IStatReportDC dc)
        {
            return reportDescriptionFactory.CreateDescription(dc);
        }

        private void CreateBackgroundTasks(IAccount account, AUO auo, IStatReportDC dc, Guid transactionId, ExternPackage externPackage)
        {
            // Only the Org of the auo is passed, together with the package that was actually sent.
            backgroundTasksCreationService.CreateForDCSendingSafely(account, auo.Org, dc, transactionId, externPackage);
        }
    }
}
