/*
 * Job that sends the delivery notification for a Fns534 report's sending date confirmation,
 * identified by its transaction name and found in the circulation through the date confirmation
 * lookup by parent document id.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    using System;

    using global::TelnoVik.GARLENOR.LandaNex.Core.Data;
    using global::TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
    using global::TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
    using global::TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using global::TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    internal class SendReportConfirmationDeliveryNotificationJob : SendFnsDeliveryNotificationJob
    {
        public SendReportConfirmationDeliveryNotificationJob([NotNull] IDocument parentDocument, Guid transactionId, [NotNull] IJobManager jobManager)
            : base(parentDocument, transactionId, jobManager)
        {
        }

        /// <summary>
        /// NHibernate-only parameterless constructor; the base sets the obligatory job type.
        /// </summary>
        [OnlyForNHibernate]
        private SendReportConfirmationDeliveryNotificationJob()
        {
        }

        public override string GetTransactionName()
        {
            return "reportConfirmationDeliveryNotification";
        }

        /// <summary>
        /// Like the acceptance-result job, it does not update the last change date when this
        /// notification is sent.
        /// </summary>
        public override bool ShouldUpdateLastChangeDate()
        {
            return false;
        }

        public override IDeliveryNotificationDocument FindDeliveryNotification(IFns534ReportDC dc, Guid parentDocumentId)
        {
            return dc.FindDateConfirmationDeliveryNotification(parentDocumentId);
        }

        protected override string Name
        {
            get { return "Отправка документа Просмотренное налогоплательщиком подтверждение даты отправки"; }
        }
    }
}
