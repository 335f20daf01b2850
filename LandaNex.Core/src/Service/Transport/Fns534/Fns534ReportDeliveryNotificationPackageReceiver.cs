/*
 * Handles the delivery notification transaction for an existing report docflow. It takes the
 * receipt document from the package and builds it against the docflow's report with the package
 * date. If a document comes back, it queues a background printing task for it. Only the printing
 * task manager is null-checked here; the other dependencies go to the base class.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
    using System;
    using KE.API.TransportObjects.TransportPackage;

    using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

    /// <summary>
        /// Приемник транзакции на получение уведомления о доставке отчета
        /// урн транзакции "urn:transaction:report534-receipt-report-cu"
    /// </summary>
    public class Fns534ReportDeliveryNotificationPackageReceiver : Fns534PackageReceiver
    {
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager;

        public Fns534ReportDeliveryNotificationPackageReceiver(
            [NotNull] IDCManager dcManager,
            [NotNull] IFns534ReportManager fns534ReportManager,
            [NotNull] IFns534DocumentReceiver documentReceiver,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager)
            : base(dcManager, fns534ReportManager, documentReceiver)
        {
            this.technologicalDocumentPrintingBackgroundTaskManager = technologicalDocumentPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintingBackgroundTaskManager));
        }

        /// <summary>
        /// The expression body builds a new single-element array on each access.
        /// </summary>
        public override string[] TransactionNames => new[]
            {
                "urn:transaction:report534-receipt-report-cu"
            };

        protected override IFns534ReportDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, IFns534ReportDC dc, IAccount account)
        {
            // A notification needs a known docflow, so a missing one is reported through the error
            // built from the package info.
            if (dc == null)
            {
                throw FormatDCNotFoundError(packageInfo);
            }
            // The factory builds the notification from the document content, the docflow's report
            // and the package date; the account's certificate is passed for reading the content.
            var document = documentReceiver.ReceiveDocument<DeliveryNotificationDocument>(dc, package, "urn:document:report534-receipt",
                                                                                          (documentContent, contentType) =>
                                                                                          new DeliveryNotificationDocument(dc, documentContent, dc.GetReport(), packageInfo.PackageDateTime),
                                                                                          account.Certificate);

            // ReceiveDocument may return null, and then no printing task is queued; the docflow is
            // returned either way.
            if (document != null)
            {
                technologicalDocumentPrintingBackgroundTaskManager.CreateFor(document);
            }
            return dc;
        }
    }
}
