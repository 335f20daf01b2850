/*
 * Receives first-generation negative protocols. Packages with the negative-protocol transaction
 * name are stored as StatReportProtocolNegativeDocument under the matching document type, and XML
 * protocols get technological print tasks. The receive and notification flow comes entirely from
 * the base classes. This class only supplies the names, the document factory and the print hook.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat.ProtocolReceivers.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat.ProtocolReceivers
{
    [System.Obsolete("This used by DC.API V1 mechanism. Only for StatReportTransactionsReceiving_Test")]
    public class StatProtocolV1NegativePackageReceiver : StatProtocolV1PackageReceiverBase
    {
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager;

        public StatProtocolV1NegativePackageReceiver(
            [NotNull] IStatReportDCManager dcManager,
            [NotNull] IStatReportDocumentReceiver documentReceiver,
            [NotNull] IJobManager jobManager,
            [NotNull] IJobQueueEditor jobQueueEditor,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager)
            : base(dcManager, documentReceiver, jobManager, jobQueueEditor)
        {
            // Only the print task manager is null-checked here; the other dependencies go to the
            // base constructor without a check.
            if (technologicalDocumentPrintingBackgroundTaskManager == null)
                throw new ArgumentNullException("technologicalDocumentPrintingBackgroundTaskManager");
            this.technologicalDocumentPrintingBackgroundTaskManager = technologicalDocumentPrintingBackgroundTaskManager;
        }

        public override string[] TransactionNames
        {
            // A new one-element array is built on each read, so a caller that changes it does not
            // affect later reads.
            get { return new[] { "urn:transaction:statreport-protocol-negative" }; }
        }

        protected override Document CreateDocument(IDC dc, IDocumentContent documentContent, ContentType contentType, DateTime createDateTime)
        {
            return new StatReportProtocolNegativeDocument(dc, documentContent, contentType, createDateTime);
        }

        protected override void CreateTechnologicalDocumentPrintingBackgroundTasksFor(IDocument document)
        {
            // The base Receive calls this only for a non-null document whose content type is XML.
            technologicalDocumentPrintingBackgroundTaskManager.CreateFor(document);
        }

        protected override string DocumentType
        {
            get { return "urn:document:statreport-protocol-negative"; }
        }
    }
}
