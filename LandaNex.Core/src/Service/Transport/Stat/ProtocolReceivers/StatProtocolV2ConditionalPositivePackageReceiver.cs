/*
 * Receives second-generation protocols whose transaction name and document type share the
 * v2-precise suffix, and builds a StatReportProtocolV2ConditionalPositiveDocument from the
 * content. Storing, the XML check for printing and the V2 delivery notification come from the base
 * classes. This class adds only the names, the factory and a print hook that forwards to the
 * technological print task manager. A duplicate notification is detected through the V2 lookup
 * inherited from its base.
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
    public class StatProtocolV2ConditionalPositivePackageReceiver : StatProtocolV2PackageReceiverBase
    {
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager;

        public StatProtocolV2ConditionalPositivePackageReceiver(
            [NotNull] IStatReportDCManager dcManager,
            [NotNull] IStatReportDocumentReceiver documentReceiver,
            [NotNull] IJobManager jobManager,
            [NotNull] IJobQueueEditor jobQueueEditor,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager technologicalDocumentPrintingBackgroundTaskManager)
            : base(dcManager, documentReceiver, jobManager, jobQueueEditor)
        {
            // Only this dependency is null-checked; the ones handed to the base constructor are
            // stored without a check.
            if (technologicalDocumentPrintingBackgroundTaskManager == null)
                throw new ArgumentNullException("technologicalDocumentPrintingBackgroundTaskManager");
            this.technologicalDocumentPrintingBackgroundTaskManager = technologicalDocumentPrintingBackgroundTaskManager;
        }

        public override string[] TransactionNames
        {
            // A new array is built on every read, so a caller that edits the result does not
            // change what later reads return.
            get { return new[] { "urn:transaction:statreport-protocol-v2-precise" }; }
        }

        protected override Document CreateDocument(IDC dc, IDocumentContent documentContent, ContentType contentType, DateTime createDateTime)
        {
            // The base passes the package time as createDateTime, so the document carries when the
            // package was made, not when it arrived.
            return new StatReportProtocolV2ConditionalPositiveDocument(
                dc,
                documentContent,
                contentType,
                createDateTime);
        }

        protected override void CreateTechnologicalDocumentPrintingBackgroundTasksFor(IDocument document)
        {
            // Called by the base Receive only when a document was received and its content type is
            // XML.
            technologicalDocumentPrintingBackgroundTaskManager.CreateFor(document);
        }

        protected override string DocumentType
        {
            get { return "urn:document:statreport-protocol-v2-precise"; }
        }
    }
}
