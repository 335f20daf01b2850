/*
 * Takes a date-confirmation document for a Rosstat statistical report docflow and stores it
 * through the shared document receiver. It then parses the stored content with a dedicated parser,
 * sets the docflow's send time and assigns the TOGS inspection, and schedules technological
 * printing of the confirmation. Both updates use a single parse result. Unlike the FNS 534
 * variant, nothing is re-exported and no delivery-notification job is queued.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat
{
    using System;

    using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

    using JetBrains.Annotations;

    public class StatReportDateConfirmationDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// All four collaborators are required. A null one throws ArgumentNullException naming that
        /// parameter.
        /// </summary>
        public StatReportDateConfirmationDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IStatReportDCManager statReportDcManager,
            [NotNull] ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager,
            [NotNull] IStatReportDCDateConfirmationParser statReportDcDateConfirmationParser)
        {
            this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
            this.statReportDcManager = statReportDcManager ?? throw new ArgumentNullException(nameof(statReportDcManager));
            this.techDocPrintingBackgroundTaskManager = techDocPrintingBackgroundTaskManager ?? throw new ArgumentNullException(nameof(techDocPrintingBackgroundTaskManager));
            this.statReportDcDateConfirmationParser = statReportDcDateConfirmationParser ?? throw new ArgumentNullException(nameof(statReportDcDateConfirmationParser));
        }

        public IDocument Receive(
            IAccount account,
            IDC dc,
            LandaNexDocflow docflow,
            LandaNexTransaction transaction,
            LandaNexDocument landaNexDocument)
        {
            // Arguments are checked in parameter order, so the first null one is reported.
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }

            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }

            if (docflow == null)
            {
                throw new ArgumentNullException(nameof(docflow));
            }

            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            if (landaNexDocument == null)
            {
                throw new ArgumentNullException(nameof(landaNexDocument));
            }

            // Only statistical report docflows are accepted. Any other docflow throws
            // ArgumentException naming its type and id.
            var statDC = dc as IStatReportDC
                         ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является документооборотом Росстат",
                             nameof(dc));

            // The factory builds a StatReportDateConfirmationDocument stamped with the
            // transaction's creation date. The contentType argument is ignored.
            var confirmationDocument =
                documentReceiver.Receive(
                    account,
                    statDC,
                    landaNexDocument,
                    (content, contentType) => new StatReportDateConfirmationDocument(statDC, content, transaction.CreationDate),
                    true);

            // The docflow is updated from the stored document before the printing task is created.
            UpdateDC(statDC, confirmationDocument);

            techDocPrintingBackgroundTaskManager.CreateFor(confirmationDocument);

            return confirmationDocument;
        }

        public string DocumentType => Models.Types.DocumentType.Stat.DateConfirmation;

        /// <summary>
        /// The content data is parsed once by the injected parser, and the resulting
        /// ParsedStatReportConfirmation feeds both updates below.
        /// </summary>
        private void UpdateDC(IStatReportDC dc, StatReportDateConfirmationDocument confirmationDocument)
        {
            var parsedStatReportConfirmation = statReportDcDateConfirmationParser.Parse(confirmationDocument.GetContentData());
            UpdateSendTime(dc, parsedStatReportConfirmation);
            AssignInspections(dc, parsedStatReportConfirmation);
        }

        /// <summary>
        /// A TOGS value that is null or empty skips the assignment, so an inspection already on the
        /// docflow stays as it is.
        /// </summary>
        private void AssignInspections(IStatReportDC dc, ParsedStatReportConfirmation parsedStatReportConfirmation)
        {
            if (!string.IsNullOrEmpty(parsedStatReportConfirmation.Togs))
                statReportDcManager.AssignInspection(dc, parsedStatReportConfirmation.Togs);
        }

        /// <summary>
        /// Here the send time is written straight onto the docflow rather than through a manager. A
        /// null parsed value leaves the current send time unchanged.
        /// </summary>
        private void UpdateSendTime(IDC dc, ParsedStatReportConfirmation parsedStatReportConfirmation)
        {
            if (parsedStatReportConfirmation.SendTime != null)
                dc.SendTime = parsedStatReportConfirmation.SendTime;
        }

        /// <summary>
        /// Injected collaborators. They are set once in the constructor.
        /// </summary>
        private readonly IDocumentReceiver documentReceiver;
        private readonly IStatReportDCManager statReportDcManager;
        private readonly ITechnologicalDocumentPrintingBackgroundTaskManager techDocPrintingBackgroundTaskManager;
        private readonly IStatReportDCDateConfirmationParser statReportDcDateConfirmationParser;
    }
}
