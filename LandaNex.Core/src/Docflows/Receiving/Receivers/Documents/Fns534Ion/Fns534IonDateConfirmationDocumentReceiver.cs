/*
 * Receives an ION date confirmation and applies what it reports to the circulation. The document
 * is stored through IDocumentReceiver as a DateConfirmationDocument. A content parser taken from
 * the stored document then supplies the send time and the inspection code, which IFnsIonManager
 * writes into the DC. After that, the request and warrant of the DC are passed to the exporter
 * again, and a SendRequestConfirmationDeliveryNotificationJob is queued for the received document.
 * Every step works on the same IFnsIonDC, and both the parser and the job need the document
 * returned by the first step.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion
{
    public class Fns534IonDateConfirmationDocumentReceiver : IKELiteDocumentReceiver
    {
        public Fns534IonDateConfirmationDocumentReceiver([NotNull] IDocumentReceiver documentReceiver,
                                                         [NotNull] IFnsIonManager ionManager,
                                                         [NotNull] IDocumentExporter documentExporter,
                                                         [NotNull] IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.ionManager = ionManager ?? throw new ArgumentNullException(nameof(ionManager));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
            this.sendDeliveryNotificationJobAppender = sendDeliveryNotificationJobAppender ?? throw new ArgumentNullException(nameof(sendDeliveryNotificationJobAppender));
        }

        public IDocument Receive([NotNull] IAccount account, [NotNull] IDC dc,
                                 [NotNull] LandaNexDocflow docflow, [NotNull] LandaNexTransaction transaction, [NotNull] LandaNexDocument landaNexDocument)
        {
            if(account == null) throw new ArgumentNullException(nameof(account));
            if(dc == null) throw new ArgumentNullException(nameof(dc));
            if(docflow == null) throw new ArgumentNullException(nameof(docflow));
            if(transaction == null) throw new ArgumentNullException(nameof(transaction));
            if(landaNexDocument == null) throw new ArgumentNullException(nameof(landaNexDocument));

            var ionDc = dc as IFnsIonDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534 ИОН", nameof(dc));
            // The factory passes the original dc, which is the same object as ionDc. It dates the
            // document with the transaction's CreationDate rather than with a value read from the
            // content.
            var document = documentReceiver.Receive(account, ionDc, landaNexDocument,
                                                    (content, type) =>
                                                        new DateConfirmationDocument(dc, content, transaction.CreationDate));
            // The parser reads the stored document's content, so it can only be created after
            // Receive has returned.
            var parser = document.GetContentParser();
            // The send time is written before inspections are assigned. Each update is skipped on
            // its own when the parser finds no value for it.
            UpdateSendTime(ionDc, parser);
            AssignInspection(ionDc, parser);

            // Re-export happens after the DC has been updated with the confirmed send time and
            // inspections, and before the notification job is queued.
            ReExportDocuments(ionDc);

            sendDeliveryNotificationJobAppender.AppendJob(
                account, ionDc, transaction, document, (doc, transactionId, manager) => new SendRequestConfirmationDeliveryNotificationJob(doc, transactionId, manager));
            return document;
        }

        public string DocumentType => Models.Types.DocumentType.Fns534Ion.DateConfirmation;

        private void ReExportDocuments(IFnsIonDC ionDc)
        {
            documentExporter.ExportIfNotNull(ionDc.GetRequest());
            documentExporter.ExportIfNotNull(ionDc.Warrant);
        }

        private void AssignInspection(IFnsIonDC dc, IReportDateConfirmationContentParser confirmationContentParser)
        {
            // A null inspection code leaves the DC's inspections untouched; only a code that is
            // present is passed to AssignInspectionsFromConfirmation.
            var inspectionCode = confirmationContentParser.GetInspectionCode();
            if(inspectionCode != null)
                ionManager.AssignInspectionsFromConfirmation(dc, inspectionCode);
        }

        private void UpdateSendTime(IFnsIonDC ionDc, IReportDateConfirmationContentParser confirmationContentParser)
        {
            // The parsed time is nullable and is skipped when absent. When present, it is
            // converted to UTC before it is stored, so a value of 12:00 at offset +03:00 is stored
            // as 09:00.
            var sendTime = confirmationContentParser.GetSendTime();
            if(sendTime != null)
                ionManager.UpdateSendTime(ionDc, sendTime.Value.ToUniversalTime());
        }

        private readonly IDocumentReceiver documentReceiver;
        private readonly IFnsIonManager ionManager;
        private readonly IDocumentExporter documentExporter;
        private readonly IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender;
    }
}
