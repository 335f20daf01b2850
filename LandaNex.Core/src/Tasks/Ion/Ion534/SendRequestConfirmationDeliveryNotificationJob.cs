/*
 * Delivery-notification job for the abonent's receipt of the send-date confirmation. It supplies
 * the transaction name, keeps the last-change date untouched, finds the date-confirmation
 * notification by parent document id, and replaces the base display text with a fixed caption.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534
{
    internal class SendRequestConfirmationDeliveryNotificationJob : SendIonDeliveryNotificationJob
    {
        /// <summary>
        /// Parameterless constructor reserved for NHibernate when it loads a persisted job.
        /// </summary>
        [OnlyForNHibernate] public SendRequestConfirmationDeliveryNotificationJob() : base()
        {
        }

        public SendRequestConfirmationDeliveryNotificationJob([NotNull] IDocument parentDocument, Guid transactionId, [CanBeNull] IJobManager jobManager) : base(parentDocument, transactionId, jobManager)
        {
        }

        public override string GetTransactionName()
        {
            return "urn:transaction:ion534-receipt-date-confirmation-abonent";
        }

        public override bool ShouldUpdateLastChangeDate()
        {
            return false;
        }

        public override IDeliveryNotificationDocument FindDeliveryNotification(IFnsIonDC dc, Guid parentDocumentId)
        {
            // The lookup is keyed by the parentDocumentId argument.
            return dc.FindDateConfirmationDeliveryNotification(parentDocumentId);
        }

        public override string Text()
        {
            // This fixed caption replaces the provider-based text of the base job, so changes to
            // that provider's name for this transaction do not show up here.
            return "Отправка документа " + "Просмотренное налогоплательщиком подтверждение даты отправки";
        }
    }
}
