/*
 * Sends a submission circulation through the external API and records the outcome. It gathers the
 * signing certificate, administrator and group certificate thumbprints, the sender data, the
 * message package, a docflow description and optional requisites, and sends them in one request.
 * It then fetches the resulting docflow and saves the date-confirmation document from it. After
 * that it submits metrics, marks the circulation Sent, sets the last-change time to the
 * confirmation's creation time, and queues background sending of decrypted content.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.DocflowDescriptions;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public class SendFns534SubmissionDCTaskImpl : ISendFns534SubmissionDCTaskImpl
    {
        public SendFns534SubmissionDCTaskImpl(
            [NotNull] IAUOFromDCExtractor auoExtractor,
            [NotNull] ICertificatesInquirer certificatesInquirer,
            [NotNull] IDecryptedContentSendingBackgroundTasksCreationService decryptedContentSendingBackgroundTasksCreationService,
            [NotNull] IDocflowDescriptionFactory<Fns534SubmissionDocflowDescription, IFns534SubmissionDC> docflowDescriptionFactory,
            [NotNull] IFns534SubmissionDCManager dcManager,
            [NotNull] IFns534SubmissionDateConfirmationDocumentSaver dateConfirmationDocumentSaver,
            [NotNull] IFns534SubmissionExternPackageFactory externPackageFactory,
            [NotNull] IKELiteDocflowRequester docflowRequester,
            [NotNull] IPermissionSignCertificateProvider signCertificateProvider,
            [NotNull] ISentDCMetricsSender metricsSender,
            [NotNull] IFns534SubmissionDocflowRequisitesFactory docflowRequisitesFactory,
            [NotNull] IUsersCertificatesGetter usersCertificatesGetter,
            [NotNull] IWebTransportFactory webTransportFactory)
        {
            this.auoExtractor = auoExtractor ?? throw new ArgumentNullException(nameof(auoExtractor));
            this.certificatesInquirer = certificatesInquirer ?? throw new ArgumentNullException(nameof(certificatesInquirer));
            this.decryptedContentSendingBackgroundTasksCreationService = decryptedContentSendingBackgroundTasksCreationService ?? throw new ArgumentNullException(nameof(decryptedContentSendingBackgroundTasksCreationService));
            this.docflowDescriptionFactory = docflowDescriptionFactory ?? throw new ArgumentNullException(nameof(docflowDescriptionFactory));
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.dateConfirmationDocumentSaver = dateConfirmationDocumentSaver ?? throw new ArgumentNullException(nameof(dateConfirmationDocumentSaver));
            this.externPackageFactory = externPackageFactory ?? throw new ArgumentNullException(nameof(externPackageFactory));
            this.docflowRequester = docflowRequester ?? throw new ArgumentNullException(nameof(docflowRequester));
            this.signCertificateProvider = signCertificateProvider ?? throw new ArgumentNullException(nameof(signCertificateProvider));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.docflowRequisitesFactory = docflowRequisitesFactory ?? throw new ArgumentNullException(nameof(docflowRequisitesFactory));
            this.usersCertificatesGetter = usersCertificatesGetter ?? throw new ArgumentNullException(nameof(usersCertificatesGetter));
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException(nameof(webTransportFactory));
        }

        /// <summary>
        /// Every step runs in order and nothing catches exceptions here. If a step after
        /// SendDocflow throws, the request has already gone out but the status has not yet been
        /// changed to Sent.
        /// </summary>
        public IFns534SubmissionDC Execute(IAccount account, IFns534SubmissionDC dc)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var signingCertificate = signCertificateProvider.GetCertificate(account, dc);
            // Thumbprints of the account's administrator cryptography certificates are
            // materialised into an array for the request.
            var authoritativeThumbprints = certificatesInquirer.GetAdminCryptographyCertificates(account).Select(cert => cert.GetThumbprint()).ToArray();
            // Only the keys of the group certificate map are sent, as thumbprints.
            var certificateThumbprints = usersCertificatesGetter.GetGroupCertificatesFor(dc).Keys;
            var auo = auoExtractor.GetAuo(dc);
            var package = externPackageFactory.CreateMessagePackage(dc);
            var docflowDescriptionRequest = docflowDescriptionFactory.CreateDescription(dc);
            // CreateOrDefault may return a default value when the circulation has no requisites,
            // and that value is passed on as it is.
            var docflowRequisitesRequest = docflowRequisitesFactory.CreateOrDefault(dc);
            // The signing certificate goes into the request twice: once serialized and once as its
            // thumbprint.
            var sendDocflowResult = webTransportFactory.CreateExternApiV2Service(account).Fns534SubmissionServiceApi.SendDocflow(
                auo, package, docflowDescriptionRequest, signingCertificate.Serialize(), signingCertificate.GetThumbprint(), authoritativeThumbprints, certificateThumbprints, docflowRequisitesRequest);
            // Uses the organization id and docflow id returned by the send to request the full
            // docflow before saving anything.
            var landaNexDocflow = GetLandaNexDocflow(account, sendDocflowResult);
            // Besides the saved document, the saver returns through an out parameter the
            // transaction id that the background task creation uses later.
            var dateConfirmationDocument = dateConfirmationDocumentSaver.Save(account, dc, landaNexDocflow, out var dateConfirmationTransactionId);
            // Metrics are submitted before ChangeStatus, so the status string recorded is the one
            // the circulation had before it became Sent.
            metricsSender.TrySubmitDCMetrics(dc, dc.Status.ToString());
            dcManager.ChangeStatus(dc, Fns534SubmissionDCStatus.Sent);
            // The last-change time comes from the date-confirmation document's creation time, not
            // from the local clock.
            dcManager.UpdateLastChangeDateTimeUTC(dc, dateConfirmationDocument.CreateTime);
            // The package built above is reused here, together with the organization from the
            // sender data.
            decryptedContentSendingBackgroundTasksCreationService.CreateForDCSendingSafely(account, auo.Org, dc, dateConfirmationTransactionId, package);

            return dc;
        }

        /// <summary>
        /// Builds a request stub with only the organization, type and id set, and returns whatever
        /// the requester fills in for it.
        /// </summary>
        private LandaNexDocflow GetLandaNexDocflow(IAccount account, Docflow dcApiV2Docflow)
        {
            return docflowRequester.Request(
                account,
                new LandaNexDocflow
                    {
                        OrganizationId = dcApiV2Docflow.OrganizationId,
                        Type = DocflowType.Fns534Submission,
                        Id = dcApiV2Docflow.Id
                    });
        }

        private readonly IAUOFromDCExtractor auoExtractor;
        private readonly ICertificatesInquirer certificatesInquirer;
        private readonly IDecryptedContentSendingBackgroundTasksCreationService decryptedContentSendingBackgroundTasksCreationService;
        private readonly IDocflowDescriptionFactory<Fns534SubmissionDocflowDescription, IFns534SubmissionDC> docflowDescriptionFactory;
        private readonly IFns534SubmissionDCManager dcManager;
        private readonly IFns534SubmissionDateConfirmationDocumentSaver dateConfirmationDocumentSaver;
        private readonly IFns534SubmissionExternPackageFactory externPackageFactory;
        private readonly IKELiteDocflowRequester docflowRequester;
        private readonly IPermissionSignCertificateProvider signCertificateProvider;
        private readonly ISentDCMetricsSender metricsSender;
        private readonly IFns534SubmissionDocflowRequisitesFactory docflowRequisitesFactory;
        private readonly IUsersCertificatesGetter usersCertificatesGetter;
        private readonly IWebTransportFactory webTransportFactory;
    }
}
