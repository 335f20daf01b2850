/*
 * Sends a PFR report DC through the extern API v2. It builds the report package with a generator
 * chosen for the DC, creates the docflow description, picks the signing certificate and sends the
 * docflow. It then records metrics, the send time and the Send status, and requests background
 * tasks for documents that carry a decrypted-content sent sign. Steps run in sequence, so an
 * exception while sending means SetStatus is never called.
 */
using System;
using KE.API;
using KE.API.ExternDocflowServiceV2.DocflowDescriptions;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class SendPfrReportImpl : ISendPfrReportImpl
    {
        public SendPfrReportImpl(
            [NotNull] IPfrPackageGeneratorSelector packageGeneratorSelector,
            [NotNull] IDocflowDescriptionFactory<PfrReportDocflowDescription, IPFRReportDC> docflowDescriptionFactory,
            [NotNull] ISignCertificateProvider<IPFRReportDC> signCertificateProvider,
            [NotNull] IWebTransportFactory webTransportFactory,
            [NotNull] IPFRReportManager pfrManager,
            [NotNull] ISentDCMetricsSender metricsSender,
            [NotNull] IPfrDecryptedContentSendingBackgroundTasksCreator decryptedContentTasksCreator
        )
        {
            // Each dependency throws ArgumentNullException when null.
            this.packageGeneratorSelector = packageGeneratorSelector ?? throw new ArgumentNullException(nameof(packageGeneratorSelector));
            this.docflowDescriptionFactory = docflowDescriptionFactory ?? throw new ArgumentNullException(nameof(docflowDescriptionFactory));
            this.signCertificateProvider = signCertificateProvider ?? throw new ArgumentNullException(nameof(signCertificateProvider));
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException(nameof(webTransportFactory));
            this.pfrManager = pfrManager ?? throw new ArgumentNullException(nameof(pfrManager));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.decryptedContentTasksCreator = decryptedContentTasksCreator ?? throw new ArgumentNullException(nameof(decryptedContentTasksCreator));
        }

        public IPFRReportDC Execute(IAccount account, IPFRReportDC dc)
        {
            // The AUO is built from the abonent id, the user id and the id of the DC's PFR
            // organization.
            var auo = new AUO(account.AbonentId, account.UserId, dc.PfrOrganization.OrganizationId);
            // The selector decides per DC which generator builds the package.
            ExternPackage externPackage = packageGeneratorSelector.SelectFor(dc).CreateReportPackage(dc);

            PfrReportDocflowDescription reportDescription = docflowDescriptionFactory.CreateDescription(dc);

            // This one certificate supplies both the serialized certificate and the thumbprint
            // sent with the docflow.
            Certificate organizationPfrCertificate = signCertificateProvider.GetCertificate(account, dc);
            Docflow createdDocflow = SendDocflow(account, auo, externPackage, reportDescription, organizationPfrCertificate);

            // Metrics run before UpdateDC, so the status string they carry is the DC's status
            // before it is set to Send.
            metricsSender.TrySubmitDCMetrics(dc, dc.StatusEnum.ToString());
            UpdateDC(dc, createdDocflow);

            // One background task is requested per document implementing
            // IHasDecryptedContentSentSign; none are requested when the DC has no such documents.
            foreach (IHasDecryptedContentSentSign hasDecryptedContentSentSign in dc.FindDocuments<IHasDecryptedContentSentSign>())
            {
                decryptedContentTasksCreator.CreateSafely(hasDecryptedContentSentSign);
            }

            // The same DC instance that was passed in is returned.
            return dc;
        }

        private Docflow SendDocflow(
            IAccount account,
            AUO auo,
            ExternPackage externPackage,
            PfrReportDocflowDescription reportDescription,
            Certificate organizationPfrCertificate)
        {
            // A new extern API v2 service is created for the account on each call, and the last
            // three SendDocflow arguments are passed as null.
            return webTransportFactory.CreateExternApiV2Service(account).PfrReportServiceApi.SendDocflow(
                auo,
                externPackage,
                reportDescription,
                organizationPfrCertificate.Serialize(),
                organizationPfrCertificate.GetThumbprint(),
                null,
                null,
                null
            );
        }

        private void UpdateDC(IPFRReportDC dc, Docflow docflow)
        {
            // The send time is the creation date of the pfr-report transaction; a null date falls
            // back to MinimalDbDateTime rather than leaving the send time unset.
            var sendTime = docflow.GetTransaction("urn:transaction:pfr-report")
                                  .CreationDate ?? DateTimeExtensions.MinimalDbDateTime;
            // The send time is written by DC id before the status is set.
            pfrManager.UpdateSendTime(dc.Id, sendTime);
            pfrManager.SetStatus(dc, PFRReportDCStatus.Send);
        }

        private readonly IPfrPackageGeneratorSelector packageGeneratorSelector;
        private readonly IDocflowDescriptionFactory<PfrReportDocflowDescription, IPFRReportDC> docflowDescriptionFactory;
        private readonly ISignCertificateProvider<IPFRReportDC> signCertificateProvider;
        private readonly IWebTransportFactory webTransportFactory;
        private readonly IPFRReportManager pfrManager;
        private readonly ISentDCMetricsSender metricsSender;
        private readonly IPfrDecryptedContentSendingBackgroundTasksCreator decryptedContentTasksCreator;
    }
}
