/*
 * Processes the date confirmation in an ION 534 package for an FNS information request
 * circulation. It stores the confirmation document once, then reads the send time and inspection
 * code from its content. It updates the circulation's send time in UTC and assigns inspections,
 * each only when its value is present. After that it exports the request and warrant if they exist
 * and sends a delivery notification built around a SendRequestConfirmationDeliveryNotificationJob.
 * None of the later steps run when a confirmation is already stored or receiving yields nothing.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;
using JetBrains.Annotations;
using IDateConfirmationReceiver = TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base.IDateConfirmationReceiver<TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION.IFnsIonDC>;
using TelnoVik.GARLENOR.Cryptography;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    public class Fns534IonDateConfirmationReceiver : IDateConfirmationReceiver
    {
        public Fns534IonDateConfirmationReceiver([NotNull] IDocumentExporter documentExporter,
                                                 [NotNull] IFns534DocumentReceiver documentReceiver,
                                                 IDeliveryNotificationSender<IFnsIonDC> deliveryNotificationSender, [NotNull] IFnsIonManager fnsIonManager)
        {
            this.documentExporter = documentExporter;
            this.documentReceiver = documentReceiver;
            this.deliveryNotificationSender = deliveryNotificationSender;
            this.fnsIonManager = fnsIonManager;
        }

        #region IDateConfirmationReceiver Members

        public void ReceiveDateConfirmation(ExternPackage package, Guid packageId, DateTime packageDateTime, IFnsIonDC dc, Certificate certificate)
        {
            // Checking before receiving keeps a re-delivered package from adding a second
            // confirmation or sending a second notification.
            if(dc.FindDocument<DateConfirmationDocument>()!= null)
                return;
            // The document is taken from the package item with the ION 534 date-confirmation
            // document type and is created with the package date, not the date in its content.
            var receivedDateConfirmationDocument = documentReceiver.ReceiveDocument<DateConfirmationDocument>(dc, package, "urn:document:ion534-date-confirmation", (documentContent, contentType) => new DateConfirmationDocument(dc, documentContent, packageDateTime), certificate, true);
            if (receivedDateConfirmationDocument == null)
                return;
            var confirmationContentParser = receivedDateConfirmationDocument.GetContentParser();
            UpdateSendTime(dc, confirmationContentParser);
            AssignInspection(dc, confirmationContentParser);
            documentExporter.ExportIfNotNull(dc.GetRequest());
            documentExporter.ExportIfNotNull(dc.Warrant);

            // The lambda lets the sender create the job from the document, transaction id and
            // manager that it supplies.
            deliveryNotificationSender.SendIonNotification(package, packageId, receivedDateConfirmationDocument, certificate, (document, transactionId, manager) => new SendRequestConfirmationDeliveryNotificationJob(document, transactionId, manager));
        }

        #endregion

        private void AssignInspection([NotNull] IFnsIonDC dc, [NotNull] IReportDateConfirmationContentParser confirmationContentParser)
        {
            var inspectionCode = confirmationContentParser.GetInspectionCode();
            // No inspection code in the content means no assignment at all, not a cleared
            // inspection.
            if (inspectionCode != null)
            {
                fnsIonManager.AssignInspectionsFromConfirmation(dc, inspectionCode);
            }
        }

        private void UpdateSendTime([NotNull] IDC dc, [NotNull] IReportDateConfirmationContentParser confirmationContentParser)
        {
            var sendTime = confirmationContentParser.GetSendTime();
            if (sendTime != null)
            {
                // ToUniversalTime treats a value of unspecified kind as local time, so in that
                // case the stored time depends on the machine's time zone.
                fnsIonManager.UpdateSendTime(dc, sendTime.Value.ToUniversalTime());
            }
        }

        #region Private part

        private readonly IDocumentExporter documentExporter;
        private readonly IFns534DocumentReceiver documentReceiver;
        private readonly IDeliveryNotificationSender<IFnsIonDC> deliveryNotificationSender;
        private readonly IFnsIonManager fnsIonManager;

        #endregion
    }
}
