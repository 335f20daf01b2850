/*
 * Job that sends the delivery notification for the acceptance result of a Fns534 report, filling
 * in the base job's hooks: its transaction name, the lookup of the notification document in the
 * circulation, and the choice not to update the last change date.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    using System;

    using global::TelnoVik.GARLENOR.LandaNex.Core.Data;
    using global::TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
    using global::TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using global::TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    internal class SendAcceptanceResultDeliveryNotificationJob : SendFnsDeliveryNotificationJob
    {
        public SendAcceptanceResultDeliveryNotificationJob([NotNull] IDocument parentDocument, Guid transactionId, [NotNull] IJobManager jobManager)
            : base(parentDocument, transactionId, jobManager)
        {
        }

        /// <summary>
        /// Parameterless constructor marked for NHibernate only; it sets no parent document or
        /// transaction, only the obligatory job type from the base.
        /// </summary>
        [OnlyForNHibernate]
        private SendAcceptanceResultDeliveryNotificationJob()
        {
        }

        public override string GetTransactionName()
        {
            return "acceptanceResultDeliveryNotification";
        }

        /// <summary>
        /// Unlike the processing-result job, sending this notification leaves the last change date
        /// as is.
        /// </summary>
        public override bool ShouldUpdateLastChangeDate()
        {
            return false;
        }

        public override IDeliveryNotificationDocument FindDeliveryNotification(IFns534ReportDC dc, Guid parentDocumentId)
        {
            return dc.FindAcceptanceResultDeliveryNotification(parentDocumentId);
        }

        protected override string Name
        {
            get { return "Отправка документа Просмотренный налогоплательщиком результат первичной проверки отчета"; }
        }
    }
}
