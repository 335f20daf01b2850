/*
 * Decides, as each document of a transaction is received into an IFnsIonDC, whether to queue a
 * SendResponseDeliveryNotificationJob, and delegates the queuing to the injected
 * IFns534SendDeliveryNotificationJobAppender. The check fires only on the transaction's last
 * document. It also requires every document of that transaction to be among ionDc's saved
 * documents.
 */
using System;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.Ion
{
    public class Fns534IonSendDeliveryNotificationJobAppender : IFns534IonSendDeliveryNotificationJobAppender
    {
        public Fns534IonSendDeliveryNotificationJobAppender([NotNull] IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender)
        {
            this.sendDeliveryNotificationJobAppender = sendDeliveryNotificationJobAppender ?? throw new ArgumentNullException(nameof(sendDeliveryNotificationJobAppender));
        }

        public bool AppendIfNeeded(IAccount account, LandaNexTransaction transaction, LandaNexDocument landaNexDocument, IFnsIonDC ionDc)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if(landaNexDocument == null)
                throw new ArgumentNullException(nameof(landaNexDocument));
            if(ionDc == null)
                throw new ArgumentNullException(nameof(ionDc));
            
            // The appender's result is returned only when a job is attempted. In every other case,
            // including when a delivery notification already exists, the result is false. The
            // notification is looked up for the transaction's first document, which is also the
            // document the job is built for.
            if(DocumentIsLastInTransaction(landaNexDocument, transaction) && AllDocumentsAreSaved(ionDc, transaction))
            {
                var prevDocumentInTransaction = ionDc.GetDocument(transaction.Documents.First().Id);
                var deliveryNotification = ionDc.FindDeliveryNotification(prevDocumentInTransaction);
                if(deliveryNotification == null)
                    return sendDeliveryNotificationJobAppender.AppendJob(account, ionDc, transaction, prevDocumentInTransaction, (document, transactionId, manager) => new SendResponseDeliveryNotificationJob(document, transactionId, manager));
            }
            
            return false;
        }

        private static bool DocumentIsLastInTransaction(LandaNexDocument landaNexDocument, LandaNexTransaction transaction)
        {
            // Transaction.Documents must be non-empty, because Last throws on an empty sequence.
            return transaction.Documents.Last() == landaNexDocument;
        }

        /// <summary>
        /// Compares by Id through a HashSet. With transaction documents A and B and saved documents
        /// A, B and C, the result is true; with only A saved, it is false.
        /// </summary>
        private static bool AllDocumentsAreSaved(IFnsIonDC ionDc, LandaNexTransaction transaction)
        {
            var savedIds = new System.Collections.Generic.HashSet<Guid>(ionDc.GetDocuments().Select(x => x.Id));
            return transaction.Documents.Select(x => x.Id).All(id => savedIds.Contains(id));
        }
        
        private readonly IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender;
    }
}
