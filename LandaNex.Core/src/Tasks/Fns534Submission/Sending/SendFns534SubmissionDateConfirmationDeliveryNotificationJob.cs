/*
 * Job that sends the taxpayer's receipt for the date-confirmation document of a submission
 * circulation. It supplies the shared notification job base with a transaction name and a receipt
 * lookup, and it leaves the circulation's last-change date untouched.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public class SendFns534SubmissionDateConfirmationDeliveryNotificationJob : SendFns534SubmissionDeliveryNotificationJobBase
    {
        /// <summary>
        /// Passes only the job type to the base class; the parent document, transaction and job
        /// manager are left unset.
        /// </summary>
        protected SendFns534SubmissionDateConfirmationDeliveryNotificationJob() : base(JobType.jtObligatory)
        {
        }

        public SendFns534SubmissionDateConfirmationDeliveryNotificationJob(
            [NotNull] IDocument parentDocument, 
            System.Guid transactionId, 
            [CanBeNull] IJobManager jobManager)
            : base(parentDocument, transactionId, jobManager)
        {
        }

        public override string Text()
        {
            return "Отправка документа Просмотренное налогоплательщиком подтверждение даты отправки";
        }

        public override string GetTransactionName()
        {
            return TransactionType.Fns534Submission.ReceiptDateConfirmationAbonent;
        }

        /// <summary>
        /// Returns false, unlike the acceptance-result receipt job, so sending this receipt does
        /// not move the circulation's last-change date.
        /// </summary>
        public override bool ShouldUpdateLastChangeDate()
        {
            return false;
        }

        /// <summary>
        /// Finds the date-confirmation receipt linked to the given parent document id; the result
        /// can be null if none is stored.
        /// </summary>
        public override IDeliveryNotificationDocument FindDeliveryNotification(IFns534SubmissionDC dc, System.Guid parentDocumentId)
        {
            return dc.FindDateConfirmationDeliveryNotification(parentDocumentId);
        }
    }
}
