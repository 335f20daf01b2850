/*
 * Sends an FSS report to the online service and marks it as sent once a date confirmation is
 * received. Execute builds a signed package for the report and sends it with a docflow
 * description. It then takes the fss-report transaction from the returned docflow and loads the
 * date-confirmation document from it. The document receiver turns that document into a
 * confirmation. One service instance, created from the account, handles both the send and the
 * loading of the confirmation. Only a received confirmation updates the send time and moves the
 * report to Sent.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    using System;

    using KE.API;
    using KE.API.ExternDocflowServiceV2;
    using KE.API.ExternDocflowServiceV2.DocflowDescriptions;
    using KE.API.ExternDocflowServiceV2.TransportObjects;
    using KE.API.TransportObjects;
    using KE.API.TransportObjects.TransportPackage;

    using TelnoVik.GARLENOR.Cryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
    using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fss;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
    using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
    using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
    using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

    public class SendFssReportImpl : ISendFssReportImpl
    {
        public SendFssReportImpl(
            IFssManager fssManager,
            IFssPackageGenerator packageGenerator,
            IWebTransportFactory webTransportFactory,
            IFss4ReportDocumentReceiver documentReceiver,
            IDocflowDescriptionFactory<Fss4ReportDocflowDescription, IFssDC> docflowDescriptionFactory,
            ISignCertificateProvider<IFssDC> signCertificateProvider,
            IFssReportFilenameGenerator fssReportFilenameGenerator,
            ISentDCMetricsSender metricsSender)
        {
            this.fssManager = fssManager;
            this.packageGenerator = packageGenerator;
            this.webTransportFactory = webTransportFactory;
            this.documentReceiver = documentReceiver;
            this.docflowDescriptionFactory = docflowDescriptionFactory;
            this.signCertificateProvider = signCertificateProvider;
            this.fssReportFilenameGenerator = fssReportFilenameGenerator;
            this.metricsSender = metricsSender;
        }

        public IFssDC Execute(IAccount account, IFssDC dc)
        {
            var organization = dc.GetOrganization();
            var serviceV2 = this.webTransportFactory.CreateExternApiV2Service(account);
            // The abonent, user and organization ids together identify on whose behalf the docflow
            // is sent.
            var auo = new AUO(account.AbonentId, account.UserId, organization.OrganizationId);

            // The certificate is fetched once and used twice, to sign the package and to accompany
            // the send, so both always refer to the same certificate.
            var signCertificate = this.signCertificateProvider.GetCertificate(account, dc);

            // The package is built before the description and the send, because the send needs it.
            var externPackage = this.CreateExternPackage(dc, signCertificate);

            var description = this.docflowDescriptionFactory.CreateDescription(dc);
            var fssService = serviceV2.Fss4ReportServiceApi;
            // The report is sent with the serialized certificate and its thumbprint; the same
            // certificate signed the package built just above.
            var docFlow = fssService.SendDocflow(auo, externPackage, description, signCertificate.Serialize(), signCertificate.GetThumbprint());

            // Metrics are sent with the status as it stands before the confirmation is processed,
            // so it is not yet Sent.
            this.metricsSender.TrySubmitDCMetrics(dc, dc.Status.ToString());

            // Throws if the send transaction holds no date confirmation, so the status is never
            // changed without one.
            var dateConfirmationTransaction = this.GetDateConfirmationTransaction(docFlow);
            // A missing creation date falls back to the minimal database date instead of null, and
            // that value becomes the recorded send time.
            var creationTime = dateConfirmationTransaction.CreationDate ?? DateTimeExtensions.MinimalDbDateTime;

            // The same creation time is passed on so that the confirmation document and the
            // recorded send time carry one value.
            var confirmationDocument = this.GetConfirmationDocument(account, dc, serviceV2, fssService, dateConfirmationTransaction, creationTime);
            // Send time, last change time and status are updated only when a confirmation document
            // was received; otherwise the report is returned with its old status even though it
            // was sent.
            if (confirmationDocument != null)
            {
                this.fssManager.UpdateSendTime(dc.Id, creationTime);
                this.fssManager.UpdateLastChangeDateTimeUTC(dc, creationTime);
                // The status changes to Sent last, after the send time and the change time are
                // stored.
                this.fssManager.ChangeStatus(dc, FssDCStatus.Sent);
            }

            return dc;
        }

        private FssReportConfirmationDocument GetConfirmationDocument(
            IAccount account,
            IFssDC dc,
            IExternDocflowsApiV2Service externApiService,
            IApiDocflowService<Fss4ReportDocflowDescription> docflowService,
            Transaction dateConfirmationTransaction,
            DateTime creationTime)
        {
            // The loader reads from the LoadService of the same service instance that sent the
            // report, together with the FSS report service that produced the transaction.
            var confirmationPackageLoader = new ExternPackageLoaderV2<Fss4ReportDocflowDescription>(externApiService.LoadService, docflowService);
            // The predicate keeps only documents of the date-confirmation type, so other documents
            // in the transaction are not loaded.
            var confirmationPackage = confirmationPackageLoader.LoadPackage(
                ExternDocFlowEnum.FSSReport,
                dateConfirmationTransaction,
                doc => doc.Type == reportDateConfirmation);

            // The receiver is given the account's own certificate, not the signing certificate
            // chosen above.
            return this.documentReceiver.ReceiveDocument(
                dc,
                confirmationPackage,
                reportDateConfirmation,
                (content, type) => new FssReportConfirmationDocument(dc, content, creationTime),
                account.Certificate);
        }

        private Transaction GetDateConfirmationTransaction(Docflow docflow)
        {
            // The fss-report transaction is taken from the docflow the service returned.
            var transaction = docflow.GetTransaction("urn:transaction:fss-report");
            // The document is looked up only to confirm that it exists; the transaction itself is
            // returned, and the loader finds the document again by its type.
            var confirmationDocument = transaction.FindDocument(reportDateConfirmation);
            if (confirmationDocument == null)
            {
                throw new ApplicationException($"В случае успешного приема отчета сервер должен выдать подтверждение даты отправки. {transaction}.");
            }

            // Reaching this line means the transaction holds a date-confirmation document.
            return transaction;
        }

        private ExternPackage CreateExternPackage(IFssDC dc, Certificate signCertificate)
        {
            // The file name comes from the report and is placed in the package the generator
            // builds.
            var filename = this.fssReportFilenameGenerator.GetFilenameForSend(dc.GetReport());
            return this.packageGenerator.CreateReportPackage(dc, signCertificate, filename);
        }

        /// <summary>
        /// One constant is used to find the document in the transaction, to filter the loaded
        /// package and to receive the document, so all three lookups agree.
        /// </summary>
        private const string reportDateConfirmation = "urn:document:fss-report-date-confirmation";
        private readonly IFssManager fssManager;
        private readonly IFssPackageGenerator packageGenerator;
        private readonly IWebTransportFactory webTransportFactory;
        private readonly IFss4ReportDocumentReceiver documentReceiver;
        private readonly IDocflowDescriptionFactory<Fss4ReportDocflowDescription, IFssDC> docflowDescriptionFactory;
        private readonly ISignCertificateProvider<IFssDC> signCertificateProvider;
        private readonly IFssReportFilenameGenerator fssReportFilenameGenerator;
        private readonly ISentDCMetricsSender metricsSender;
    }
}
