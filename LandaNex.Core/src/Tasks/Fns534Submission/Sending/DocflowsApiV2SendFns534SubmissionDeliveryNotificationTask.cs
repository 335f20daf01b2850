/*
 * Sends a delivery notification for a received FNS 534 submission document through the extern API
 * v2. The task loads the circulation named by the job and finds the notification for the job's
 * document. It wraps the notification in a package, sends it as a transaction for the
 * circulation's account, and records the resulting transaction as a received package.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public class DocflowsApiV2SendFns534SubmissionDeliveryNotificationTask : Task
    {
        public DocflowsApiV2SendFns534SubmissionDeliveryNotificationTask([NotNull] IFns534SubmissionDCManager dcManager, [NotNull] IAUOFromDCExtractor auoFromDcExtractor, [NotNull] IReceivedPackageManager receivedPackageManager, [NotNull] IFns534SubmissionExternPackageFactory externPackageFactory, [NotNull] IWebTransportFactory webTransportFactory)
        {
            this.dcManager = dcManager ?? throw new ArgumentNullException("dcManager");
            this.auoFromDcExtractor = auoFromDcExtractor ?? throw new ArgumentNullException("auoFromDcExtractor");
            this.receivedPackageManager = receivedPackageManager ?? throw new ArgumentNullException("receivedPackageManager");
            this.externPackageFactory = externPackageFactory ?? throw new ArgumentNullException("externPackageFactory");
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException("webTransportFactory");
        }

        /// <summary>
        /// The job must implement ISendDeliveryNotificationJob for submission circulations,
        /// otherwise the cast throws InvalidCastException. The returned value is the circulation
        /// that was worked on.
        /// </summary>
        protected override object DoExecute(IJob job)
        {
            var deliveryNotificationJob = (ISendDeliveryNotificationJob<IFns534SubmissionDC>)job;
            var dc = deliveryNotificationJob.GetDC<IFns534SubmissionDC>(dcManager);

            var deliveryNotification = deliveryNotificationJob.FindDeliveryNotification(dc, deliveryNotificationJob.DocumentId);
            var externPackage = externPackageFactory.CreateDeliveryNotificationPackage(dc.Id,
                                                                                       deliveryNotificationJob.GetTransactionName(),
                                                                                       deliveryNotification);
            // The service is created per call from the circulation's account, so each notification
            // goes out under its own account's credentials.
            var transaction = webTransportFactory
                .CreateExternApiV2Service(dc.Account)
                .Fns534SubmissionServiceApi
                .SendTransaction(auoFromDcExtractor.GetAuo(dc), dc.Id, externPackage);
            // The change date is updated only when the job asks for it. It prefers the server's
            // creation time and falls back to the current UTC time when the transaction reports
            // none.
            if (deliveryNotificationJob.ShouldUpdateLastChangeDate())
                dcManager.UpdateLastChangeDateTimeUTC(dc, transaction.CreationDate ?? DateTime.UtcNow);
            // Registering the transaction id against the circulation ties the sent package to this
            // circulation.
            receivedPackageManager.Add(transaction.Id, dc);
            return dc;
        }

        private readonly IFns534SubmissionDCManager dcManager;
        private readonly IAUOFromDCExtractor auoFromDcExtractor;
        private readonly IReceivedPackageManager receivedPackageManager;
        private readonly IFns534SubmissionExternPackageFactory externPackageFactory;
        private readonly IWebTransportFactory webTransportFactory;
    }
}
