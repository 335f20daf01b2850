/*
 * Sends a prepared SFR report as a new docflow and records the send in the DC. Execute builds an
 * AUO from the account's abonent and user ids and the DC's organization id. It then gathers four
 * inputs from injected factories: the package, the docflow description, the signing certificate
 * and optional requisites. SendDocflow passes all of these to the per-account extern API service.
 * After the call returns, metrics are submitted, and then UpdateDC stores the send time and sets
 * the DC's status to Send. Any exception from the transport stops the flow before metrics or the
 * DC update run.
 */
using System;
using JetBrains.Annotations;
using KE.API;
using KE.API.ExternDocflowServiceV2.DocflowDescriptions;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class SendSfrReportImpl : ISendSfrReportImpl
    {
        private readonly ISfrEdokPackageGenerator packageGenerator;
        private readonly IDocflowDescriptionFactory<SfrReportDocflowDescription, ISfrReportDC> docflowDescriptionFactory;
        private readonly ISignCertificateProvider<ISfrReportDC> signCertificateProvider;
        private readonly IWebTransportFactory webTransportFactory;
        private readonly ISfrDocflowRequisitesFactory sfrDocflowRequisitesFactory;
        private readonly ISfrReportDcManager sfrManager;
        private readonly ISentDCMetricsSender metricsSender;

        public SendSfrReportImpl(
            [NotNull] ISfrEdokPackageGenerator packageGenerator,
            [NotNull] IDocflowDescriptionFactory<SfrReportDocflowDescription, ISfrReportDC> docflowDescriptionFactory,
            [NotNull] ISignCertificateProvider<ISfrReportDC> signCertificateProvider,
            [NotNull] IWebTransportFactory webTransportFactory,
            [NotNull] ISfrDocflowRequisitesFactory sfrDocflowRequisitesFactory,
            [NotNull] ISfrReportDcManager sfrManager,
            [NotNull] ISentDCMetricsSender metricsSender)
        {
            this.packageGenerator = packageGenerator ?? throw new ArgumentNullException(nameof(packageGenerator));
            this.docflowDescriptionFactory = docflowDescriptionFactory ?? throw new ArgumentNullException(nameof(docflowDescriptionFactory));
            this.signCertificateProvider = signCertificateProvider ?? throw new ArgumentNullException(nameof(signCertificateProvider));
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException(nameof(webTransportFactory));
            this.sfrDocflowRequisitesFactory = sfrDocflowRequisitesFactory ?? throw new ArgumentNullException(nameof(sfrDocflowRequisitesFactory));
            this.sfrManager = sfrManager ?? throw new ArgumentNullException(nameof(sfrManager));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        /// <summary>
        /// The organization check runs first because the AUO needs the organization id. A null
        /// Organization throws ArgumentNullException with the parameter name "Organization", since
        /// nameof on a member access gives only the last name.
        /// </summary>
        public ISfrReportDC Execute(IAccount account, ISfrReportDC dc)
        {
            if (dc.Organization == null)
            {
                throw new ArgumentNullException(nameof(dc.Organization));
            }

            var auo = new AUO(account.AbonentId, account.UserId, dc.Organization.OrganizationId);
            var externPackage = packageGenerator.CreateReportPackage(dc);
            var reportDescription = docflowDescriptionFactory.CreateDescription(dc);
            var organizationSfrCertificate = signCertificateProvider.GetCertificate(account, dc);
            // The requisites may be null when the report carries no employee data. SendDocflow
            // passes that null to the service as is.
            var requisites = sfrDocflowRequisitesFactory.CreateOrDefault(dc);
            var docflow = SendDocflow(
                account,
                auo,
                externPackage,
                reportDescription,
                organizationSfrCertificate,
                requisites);

            // Metrics are submitted with dc.Status as it was before UpdateDC runs, so the reported
            // status is the pre-send one, not Send.
            metricsSender.TrySubmitDCMetrics(dc, dc.Status.ToString());
            UpdateDC(dc, docflow);
            return dc;
        }

        /// <summary>
        /// Creates the extern API service for the given account on every call and sends the package
        /// with its description. The certificate goes over twice, as its serialized form and as its
        /// thumbprint. The two null arguments are sent as is, followed by the requisites.
        /// </summary>
        private KE.API.ExternDocflowServiceV2.TransportObjects.Docflow SendDocflow(
            IAccount account,
            AUO auo,
            KE.API.TransportObjects.TransportPackage.ExternPackage externPackage,
            SfrReportDocflowDescription reportDescription,
            Certificate organizationSfrCertificate,
            KE.API.ExternDocflowServiceV2.TransportObjects.Requisites requisites)
        {
            return webTransportFactory
                .CreateExternApiV2Service(account)
                .SfrReportServiceApi.SendDocflow(
                    auo,
                    externPackage,
                    reportDescription,
                    organizationSfrCertificate.Serialize(),
                    organizationSfrCertificate.GetThumbprint(),
                    null,
                    null,
                    requisites);
        }

        /// <summary>
        /// The send time is the creation date of the report transaction in the returned docflow.
        /// When that date is null, DateTimeExtensions.MinimalDbDateTime is used instead. The time
        /// is stored before the status is set to Send.
        /// </summary>
        private void UpdateDC(ISfrReportDC dc, KE.API.ExternDocflowServiceV2.TransportObjects.Docflow docflow)
        {
            var sendTime = docflow.GetTransaction(Docflows.Models.Types.TransactionType.SfrReport.Report).CreationDate ?? DateTimeExtensions.MinimalDbDateTime;
            sfrManager.UpdateSendTime(dc.Id, sendTime);
            sfrManager.SetStatus(dc, SfrReportDCStatus.Send);
        }
    }
}
