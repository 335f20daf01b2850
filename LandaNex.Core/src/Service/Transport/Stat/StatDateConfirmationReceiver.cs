/*
 * Receives a statistics-report date-confirmation document from an extern package, queues its
 * technological printing, and copies the send time and inspection it carries onto the docflow.
 * Receive passes the document receiver a factory that builds the confirmation. It then parses the
 * confirmation content with the injected parser to update the DC.
 */
using System;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat
{
    public class StatDateConfirmationReceiver : IStatDateConfirmationReceiver
    {
        public StatDateConfirmationReceiver(
            [NotNull] IStatReportDocumentReceiver documentReceiver,
            [NotNull] IStatReportDCManager dcManager,
            [NotNull] IStatReportDCDateConfirmationParser confirmationParser,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager
        )
        {
            // Every dependency is checked here, so a missing one fails at construction instead of
            // partway through a receive.
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.confirmationParser = confirmationParser ?? throw new ArgumentNullException(nameof(confirmationParser));
            this.technologicalDocumentPrintingBackgroundTaskManager =
                technologicalDocumentPrintingBackgroundTaskManager ??
                throw new ArgumentNullException(nameof(technologicalDocumentPrintingBackgroundTaskManager));
        }

        public IStatReportDC Receive(IStatReportDC dc, ExternPackage package, DateTime packageDateTime, Certificate x509Certificate)
        {
            // The document receiver is asked for the "urn:document:statreport-date-confirmation"
            // document. The lambda wraps the raw content in a StatReportDateConfirmationDocument
            // stamped with the package time, and ignores the type argument it is given.
            var confirmation = documentReceiver.ReceiveDocument(
                dc,
                package,
                "urn:document:statreport-date-confirmation",
                (content, type) => new StatReportDateConfirmationDocument(dc, content, packageDateTime),
                x509Certificate,
                true
            );

            // A null result means no confirmation was produced, and the DC is then returned
            // without printing or parsing.
            if (confirmation != null)
            {
                // The print task is created before parsing, so if parsing throws, the task already
                // exists while the DC properties stay unchanged.
                technologicalDocumentPrintingBackgroundTaskManager.CreateFor(confirmation);
                UpdateDCProps(dc, confirmation);
            }
            
            // Returns the same DC instance it was given, changed in place.
            return dc;
        }

        private void UpdateDCProps(IStatReportDC dc, StatReportDateConfirmationDocument confirmation)
        {
            var parsedDocumentDate = Parse(confirmation);

            var sendTime = parsedDocumentDate.SendTime;
            // A null parsed send time keeps the DC's current SendTime instead of clearing it.
            if (sendTime != null)
                dc.SendTime = sendTime;

            var inspection = parsedDocumentDate.Togs;
            // The inspection is assigned through the manager, and only when the parsed Togs value
            // is non-empty.
            if (!string.IsNullOrEmpty(inspection))
                dcManager.AssignInspection(dc, inspection);
        }

        private ParsedStatReportConfirmation Parse(StatReportDateConfirmationDocument confirmation)
        {
            // The content stream is disposed as soon as Parse returns, so the parser must read
            // everything it needs before returning.
            using (var stream = confirmation.GetContentStream())
            {
                return confirmationParser.Parse(stream);
            }
        }

        private readonly IStatReportDocumentReceiver documentReceiver;
        private readonly IStatReportDCManager dcManager;
        private readonly IStatReportDCDateConfirmationParser confirmationParser;
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager;
    }
}
