/*
 * Takes in an AcceptanceResult2NdflProtocol document for a report circulation. It checks its
 * arguments, requires dc to be an IFns534ReportDC, and has the shared IDocumentReceiver build an
 * AcceptanceResult2NdflProtocolDocument. It then asks the appender to queue a
 * SendAcceptanceResult2NdflDeliveryNotificationJob for the returned document. Unlike the
 * acceptance-result and processing-result receivers next to it, it creates no
 * technological-document printing task.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Report
{
    public class AcceptanceResult2NdflProtocolDocumentReceiver : IKELiteDocumentReceiver
    {
        public AcceptanceResult2NdflProtocolDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.sendDeliveryNotificationJobAppender = sendDeliveryNotificationJobAppender ?? throw new ArgumentNullException(nameof(sendDeliveryNotificationJobAppender));
        }

        /// <summary>
        /// The document type this receiver reports it handles, taken from
        /// DocumentType.Fns534.AcceptanceResult2NdflProtocol.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.Fns534.AcceptanceResult2NdflProtocol;

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            // All five arguments, docflow included, must be non-null. Each check throws
            // ArgumentNullException before anything is received or queued, so a rejected call has
            // no side effects here.
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if(transaction == null) 
                throw new ArgumentNullException(nameof(transaction));
            if(landaNexDocument == null) 
                throw new ArgumentNullException(nameof(landaNexDocument));

            // Any dc that is not an IFns534ReportDC fails with an ArgumentException whose message
            // carries its DCType and Id. The cast result is what both later calls receive.
            var fnsDС = dc as IFns534ReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534", nameof(dc));

            // The factory ignores the content type it is handed and always builds the protocol
            // document. Its date comes from transaction.CreationDate.
            var document = documentReceiver.Receive(
                account,
                fnsDС,
                landaNexDocument,
                (content, type) => new AcceptanceResult2NdflProtocolDocument(fnsDС, content, transaction.CreationDate),
                true);
            // This call must follow the receive call because the job is built around the received
            // document. If receiving throws, no notification job is queued.
            sendDeliveryNotificationJobAppender.AppendJob(
                account,
                fnsDС,
                transaction,
                document,
                (doc, transactionId, manager) => new SendAcceptanceResult2NdflDeliveryNotificationJob(doc, transactionId, manager));

            return document;
        }

        private readonly IDocumentReceiver documentReceiver;
        private readonly IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender;
    }
}
