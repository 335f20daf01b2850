/*
 * Sends an FNS 534 report circulation through the Extern API and then records the server's
 * send-date confirmation. Execute gathers everything the send needs: the API service, the AUO, the
 * signing certificate, the encryption certificates, the admin thumbprints and the group
 * certificate keys. It then builds the package and sends it. After that it finds the report
 * transaction, requires a date-confirmation document in it, loads that document's package and
 * hands it to the confirmation receiver. Only then does it mark the circulation Sent, register the
 * transaction id and queue background tasks, so an exception in any earlier step leaves the status
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using KE.API.ExternApiService;
using KE.API.Tools.Http.Xml;
using KE.API.TransportObjects.Docflows;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Certificates;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.ExternApiFns534
{
    public class ExternApiSendReport534TaskImpl : ISendReportTaskImpl
    {
        private readonly IWebTransportFactory webTransportFactory;
        private readonly IFns534ExternPackageGenerator generator;
        private readonly IExternDocumentContentRetriever documentContentRetriever;
        private readonly IReceivedPackageManager receivedPackageManager;
        private readonly IFns534ReportManager reportManager;
        private readonly IDocflowDescriptionFactory<KE.API.TransportObjects.DocflowDescriptions.ExternReportDescription, IFns534ReportDC> reportDescriptionFactory;
        private readonly IDateConfirmationReceiver<IFns534ReportDC> dateConfirmationReceiver;
        private readonly ISignCertificateCachedProvider signCertificateCachedProvider;
        private readonly IAUOFromDCExtractor auoExtractor;
        private readonly IDecryptedContentSendingBackgroundTasksCreationService backgroundTasksCreationService;
        private readonly ISentDCMetricsSender metricsSender;
        private readonly IEncryptionCertificatesProviderSelector encryptionCertificatesProviderSelector;
        private readonly IUsersCertificatesGetter usersCertificatesGetter;

        /// <summary>
        /// Every dependency is required. A null argument throws ArgumentNullException naming that
        /// parameter.
        /// </summary>
        public ExternApiSendReport534TaskImpl(
            [NotNull] IWebTransportFactory webTransportFactory,
            [NotNull] IFns534ExternPackageGenerator generator,
            [NotNull] IExternDocumentContentRetriever documentContentRetriever,
            [NotNull] IReceivedPackageManager receivedPackageManager,
            [NotNull] IFns534ReportManager reportManager,
            [NotNull] IDocflowDescriptionFactory<KE.API.TransportObjects.DocflowDescriptions.ExternReportDescription, IFns534ReportDC> reportDescriptionFactory,
            [NotNull] IDateConfirmationReceiver<IFns534ReportDC> dateConfirmationReceiver,
            [NotNull] ISignCertificateCachedProvider signCertificateCachedProvider,
            [NotNull] IAUOFromDCExtractor auoExtractor,
            [NotNull] IDecryptedContentSendingBackgroundTasksCreationService backgroundTasksCreationService,
            [NotNull] ISentDCMetricsSender metricsSender,
            [NotNull] IEncryptionCertificatesProviderSelector encryptionCertificatesProviderSelector,
            [NotNull] IUsersCertificatesGetter usersCertificatesGetter)
        {
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException("webTransportFactory");
            this.generator = generator ?? throw new ArgumentNullException("generator");
            this.documentContentRetriever = documentContentRetriever ?? throw new ArgumentNullException("documentContentRetriever");
            this.receivedPackageManager = receivedPackageManager ?? throw new ArgumentNullException("receivedPackageManager");
            this.reportManager = reportManager ?? throw new ArgumentNullException("reportManager");
            this.reportDescriptionFactory = reportDescriptionFactory ?? throw new ArgumentNullException("reportDescriptionFactory");
            this.dateConfirmationReceiver = dateConfirmationReceiver ?? throw new ArgumentNullException("dateConfirmationReceiver");
            this.signCertificateCachedProvider = signCertificateCachedProvider ?? throw new ArgumentNullException("signCertificateCachedProvider");
            this.auoExtractor = auoExtractor ?? throw new ArgumentNullException("auoExtractor");
            this.backgroundTasksCreationService = backgroundTasksCreationService ?? throw new ArgumentNullException("backgroundTasksCreationService");
            this.metricsSender = metricsSender ?? throw new ArgumentNullException("metricsSender");
            this.encryptionCertificatesProviderSelector = encryptionCertificatesProviderSelector ?? throw new ArgumentNullException("encryptionCertificatesProviderSelector");
            this.usersCertificatesGetter = usersCertificatesGetter ?? throw new ArgumentNullException("usersCertificatesGetter");
        }

        /// <summary>
        /// Returns the same dc instance it received, after its status has been set to Sent.
        /// adminCertificates only supplies thumbprints: an empty array sends no admin thumbprints,
        /// while a null array makes the LINQ Select throw ArgumentNullException.
        /// </summary>
        public IFnsReportDC Execute(IFns534ReportDC dc, IAccount account, Certificate[] adminCertificates)
        {
            // Clears the content-accessor cache entry for this report id before the package is
            // generated.
            ContentAccessorsFactory.RemoveFromCache(dc.GetReport().Id);
            IExternApiService externApiService = webTransportFactory.CreateExternApiService(account);
            IExternApiFns534ReportService reportService = externApiService.Fns534ReportService;
            KE.API.AUO auo = auoExtractor.GetAuo(dc);
            // This one certificate signs the package, supplies the thumbprint sent with the
            // docflow, and is also used to load and decrypt the confirmation package.
            Certificate certificate = signCertificateCachedProvider.GetCertificate(account, dc);
            // The selector picks a provider for this particular dc, and its certificates are
            // converted to X509 form before they go to the generator as decryption certificates.
            Certificate[] decryptionCertificates = (from x in encryptionCertificatesProviderSelector.SelectFor(dc).GetEncryptionCertificates(dc)
                select x.GetX509Certificate()).ToArray();
            string[] adminThumbprints = (from x in adminCertificates
                select TelnoVik.GARLENOR.LandaNex.Tools.Extensions.CertificateExtensions.GetThumbprint(x)).ToArray();
            // Only the keys of the group certificate map are sent, as a collection of strings.
            ICollection<string> keys = usersCertificatesGetter.GetGroupCertificatesFor(dc).Keys;
            ExternPackage externPackage = generator.CreateExternPackage(dc, certificate, decryptionCertificates);
            // The returned docflow is used only to locate the report transaction that should
            // contain the date confirmation.
            ExternFns534ReportDocflow externFns534ReportDocflow = reportService.SendDocflow(account.PortalUserId, auo, externPackage, reportDescriptionFactory.CreateDescription(dc), TelnoVik.GARLENOR.LandaNex.Tools.Extensions.CertificateExtensions.GetThumbprint(certificate), adminThumbprints, keys);
            // Metrics carry the status the dc has before it is changed to Sent further down.
            metricsSender.TrySubmitDCMetrics(dc, dc.Fns534Status.ToString());
            // Throws ApplicationException when the server's transaction has no date-confirmation
            // document, which stops Execute before any status change or registration.
            KE.API.TransportObjects.ExternTransaction dateConfirmationTransaction = GetDateConfirmationTransaction(externFns534ReportDocflow, reportService);
            Guid transactionId = dateConfirmationTransaction.Id.GuidValue;
            ExternPackageLoader externPackageLoader = new ExternPackageLoader(externApiService.LoadContentService, reportService, documentContentRetriever);
            // The filter keeps only documents of the date-confirmation type, the same type
            // GetDateConfirmationTransaction requires to be present.
            ExternPackage confirmationPackage = externPackageLoader.LoadPackage(KE.API.TransportObjects.ExternDocFlowEnum.Fns534Report, dateConfirmationTransaction, certificate, (KE.API.TransportObjects.ExternDocument doc) => doc.Type == "urn:document:report534-date-confirmation");
            ReceiveReportDateConfirmation(dc, transactionId, certificate, confirmationPackage, dateConfirmationTransaction.Date);
            // The status changes only after the confirmation has been received without an
            // exception.
            reportManager.ChangeStatus(dc, Fns534ReportDCStatus.Sent);
            receivedPackageManager.Add(transactionId, dc);
            CreateBackgroundTasks(account, auo, dc, transactionId, externPackage);
            return dc;
        }

        /// <summary>
        /// Follows the docflow link named for the report534 report transaction, fetches that
        /// transaction and checks that it holds a date-confirmation document. The whole transaction
        /// is returned rather than the document alone, because the caller needs its Id and Date.
        /// The exception message carries the docflow id.
        /// </summary>
        private KE.API.TransportObjects.ExternTransaction GetDateConfirmationTransaction(ExternFns534ReportDocflow docflow, IExternApiDocflowService docflowService)
        {
            Link transationLink = docflow.GetTransationLink("urn:transaction:report534-report");
            KE.API.TransportObjects.ExternTransaction docflowTransaction = docflowService.GetDocflowTransaction(transationLink);
            KE.API.TransportObjects.ExternDocument externDocument = docflowTransaction.Documents.FirstOrDefault((KE.API.TransportObjects.ExternDocument d) => d.Type == "urn:document:report534-date-confirmation");
            if (externDocument == null)
            {
                throw new ApplicationException($"В случае успешного приема отчета сервер должен выдать подтверждение даты отправки. Идентификатор ДО: {docflowTransaction.Docflow.GuidValue}.");
            }
            return docflowTransaction;
        }

        private void ReceiveReportDateConfirmation(IFns534ReportDC dc, Guid transactionId, Certificate certificateForDecryption, ExternPackage confirmationPackage, DateTime? sendDateTime)
        {
            // A missing transaction date becomes DateTimeExtensions.MinimalDbDateTime, so the
            // receiver always gets a concrete date.
            dateConfirmationReceiver.ReceiveDateConfirmation(confirmationPackage, transactionId, sendDateTime ?? DateTimeExtensions.MinimalDbDateTime, dc, certificateForDecryption);
        }

        private void CreateBackgroundTasks(IAccount account, KE.API.AUO auo, IFns534ReportDC dc, Guid transactionId, ExternPackage externPackage)
        {
            // Only the organization part of the AUO is passed, together with the transaction id
            // and the package that was sent.
            backgroundTasksCreationService.CreateForDCSendingSafely(account, auo.Org, dc, transactionId, externPackage);
        }
    }
}
