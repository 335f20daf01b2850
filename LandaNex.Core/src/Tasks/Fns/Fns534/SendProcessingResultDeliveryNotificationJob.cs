/*
 * Job that sends the delivery notification for a Fns534 report's processing result, naming its
 * transaction and finding the matching notification document in the circulation by parent document
 * id.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    using System;

    using global::TelnoVik.GARLENOR.LandaNex.Core.Data;
    using global::TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
    using global::TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using global::TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    internal class SendProcessingResultDeliveryNotificationJob : SendFnsDeliveryNotificationJob
    {
        public SendProcessingResultDeliveryNotificationJob([NotNull] IDocument parentDocument, Guid transactionId, [NotNull] IJobManager jobManager)
            : base(parentDocument, transactionId, jobManager)
        {
        }

        /// <summary>
        /// Parameterless constructor for NHibernate; the obligatory job type comes from the base.
        /// </summary>
        [OnlyForNHibernate]
        private SendProcessingResultDeliveryNotificationJob()
        {
        }

        public override string GetTransactionName()
        {
            return "processingResultDeliveryNotification";
        }

        /// <summary>
        /// Among the acceptance-result, processing-result and date-confirmation jobs, only this one
        /// returns true, so sending it also updates the last change date.
        /// </summary>
        public override bool ShouldUpdateLastChangeDate()
        {
            return true;
        }

        public override IDeliveryNotificationDocument FindDeliveryNotification(IFns534ReportDC dc, Guid parentDocumentId)
        {
            return dc.FindProcessingResultDeliveryNotification(parentDocumentId);
        }

        protected override string Name
        {
            get { return "Отправка документа Просмотренный налогоплательщиком результат обработки отчета"; }
        }
    }
}
