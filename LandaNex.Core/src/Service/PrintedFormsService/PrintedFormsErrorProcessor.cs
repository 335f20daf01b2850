/*
 * Records a failed print for one document and announces it. Process checks the error, loads the DC
 * by id, takes the document from that DC, and stores a failed printed form whose status comes from
 * the error's type. It then publishes a DC-updated event carrying the same DC instance. GetStatus
 * maps known exception types to specific statuses and falls back to a generic error status.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public class PrintedFormsErrorProcessor : IPrintedFormsErrorProcessor
    {
        public PrintedFormsErrorProcessor(
            [NotNull] IDCManager dcManager,
            [NotNull] IPrintedFormManager printedFormManager,
            [NotNull] INotificationBus notificationBus)
        {
            // All three dependencies are checked here, so a missing one fails at construction
            // rather than during the first Process call.
            if (dcManager == null)
                throw new ArgumentNullException("dcManager");
            if (printedFormManager == null)
                throw new ArgumentNullException("printedFormManager");
            if (notificationBus == null)
                throw new ArgumentNullException("notificationBus");

            this.dcManager = dcManager;
            this.printedFormManager = printedFormManager;
            this.notificationBus = notificationBus;
        }

        public void Process(Guid dcId, Guid documentId, IPrintedFormsException error)
        {
            // The error is validated before any lookup, so a null error throws without loading the
            // DC or storing anything.
            if (error == null)
                throw new ArgumentNullException("error");

            var dc = dcManager.GetDC(dcId);
            var document = dc.GetDocument(documentId);
            // The failed form is stored before the notification, so the event is published only
            // after the entry has been added.
            printedFormManager.AddFailedPrintedForm(dc, document, GetStatus(error));
            notificationBus.Notify(new DCUpdatedEvent(dc));
        }

        private PrintFormStatus GetStatus(IPrintedFormsException error)
        {
            // The checks run in order and the first match wins. `is` also matches subclasses, and
            // two different exception types both yield UnsupportedGfvError. Any other
            // IPrintedFormsException falls through to the generic Error status.
            if (error is FSPrinterGfvIsNotSupportedException || error is GfvIsNotSupportedPrintedFormsException)
                return PrintFormStatus.UnsupportedGfvError;
            if (error is FSPrinterResolveFailedException)
                return PrintFormStatus.ResolveFailedError;
            if (error is FSPrinterNotFoundException)
                return PrintFormStatus.NotFoundError;
            return PrintFormStatus.Error;
        }

        private readonly IDCManager dcManager;
        private readonly IPrintedFormManager printedFormManager;
        private readonly INotificationBus notificationBus;
    }
}
