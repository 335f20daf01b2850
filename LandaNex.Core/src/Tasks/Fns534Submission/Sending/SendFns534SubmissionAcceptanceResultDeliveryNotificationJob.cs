/*
 * Job that sends the taxpayer's receipt for an acceptance-result document in a submission
 * circulation. It supplies the shared notification job base with a transaction name and a lookup
 * for the receipt, and it asks for the circulation's last-change date to be updated.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public class SendFns534SubmissionAcceptanceResultDeliveryNotificationJob : SendFns534SubmissionDeliveryNotificationJobBase
    {
        /// <summary>
        /// Passes only the job type to the base class; the parent document, transaction and job
        /// manager are left unset.
        /// </summary>
        protected SendFns534SubmissionAcceptanceResultDeliveryNotificationJob() : base(JobType.jtObligatory)
        {
        }

        public SendFns534SubmissionAcceptanceResultDeliveryNotificationJob(
            [NotNull] IDocument parentDocument, 
            System.Guid transactionId, 
            [CanBeNull] IJobManager jobManager) 
            : base(parentDocument, transactionId, jobManager)
        {
        }

        public override string Text()
        {
            return "Отправка документа Просмотренный налогоплательщиком результат обработки представления";
        }

        public override string GetTransactionName()
        {
            return TransactionType.Fns534Submission.ReceiptAcceptanceResultAbonent;
        }

        /// <summary>
        /// Returns true, unlike the date-confirmation receipt job, so sending this receipt counts
        /// as a change to the circulation.
        /// </summary>
        public override bool ShouldUpdateLastChangeDate()
        {
            return true;
        }

        /// <summary>
        /// Finds the receipt that belongs to the given parent document id; the result can be null
        /// if none is stored.
        /// </summary>
        public override IDeliveryNotificationDocument FindDeliveryNotification(IFns534SubmissionDC dc, System.Guid parentDocumentId)
        {
            return dc.FindAcceptanceResultDeliveryNotification(parentDocumentId);
        }
    }
}
