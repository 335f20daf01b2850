/*
 * A delivery-notification job for the 2-NDFL acceptance-result protocol. It sends the
 * "acceptanceResultDeliveryNotification" transaction and does not update the last-change date. It
 * looks up the notification to send among the AcceptanceResult2NdflProtocolDocument documents
 * under the given parent.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    internal class SendAcceptanceResult2NdflDeliveryNotificationJob : SendFnsDeliveryNotificationJob
    {
        /// <summary>
        /// Passes the parent document, the transaction id and the required job manager to the base
        /// delivery-notification job.
        /// </summary>
        public SendAcceptanceResult2NdflDeliveryNotificationJob([NotNull] IDocument parentDocument, Guid transactionId,
                                                                [NotNull] IJobManager jobManager)
            : base(parentDocument, transactionId, jobManager)
        {
        }

        [OnlyForNHibernate]
        private SendAcceptanceResult2NdflDeliveryNotificationJob()
        {
            // Это реализация конструктора по умолчанию для NHibernate
            // И никогда не должна быть вызвана в коде напрямую.
        }

        public override string GetTransactionName()
        {
            return "acceptanceResultDeliveryNotification";
        }

        public override bool ShouldUpdateLastChangeDate()
        {
            return false;
        }

        /// <summary>
        /// The lookup is restricted to AcceptanceResult2NdflProtocolDocument children of the given
        /// parent document id.
        /// </summary>
        public override IDeliveryNotificationDocument FindDeliveryNotification(IFns534ReportDC dc, Guid parentDocumentId)
        {
            return dc.FindDeliveryNotification<AcceptanceResult2NdflProtocolDocument>(parentDocumentId);
        }

        protected override string Name
        {
            get { return "Отправка документа Просмотренный налогоплательщиком результат обработки сведений по 2-НДФЛ"; }
        }
    }
}
