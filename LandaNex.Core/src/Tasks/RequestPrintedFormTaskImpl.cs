/*
 * Requests a printed form from the print service and records the outcome. StartPrint creates a
 * client for the account, sends the document with low or normal priority, and polls while the
 * service reports Executing. Execute then clears the document's previous printed-form info,
 * rethrows any exception from the result, and creates a print order. Only a Completed result also
 * queues a LoadPrintedFormJob to fetch the form.
 */
using System;

using JetBrains.Annotations;

using KE.API.FSprinterV3.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Repeaters;
using TelnoVik.GARLENOR.LandaNex.Tools.Repeaters.TimeIntervals;
using PrintStatus = TelnoVik.GARLENOR.LandaNex.Core.Data.PrintStatus;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class RequestPrintedFormTaskImpl : IRequestPrintedFormTaskImpl
    {
        public RequestPrintedFormTaskImpl(
            [NotNull] IPrintedFormsClientFactory printClientFactory,
            [NotNull] IPrintedFormTaskPriorityDetector priorityDetector,
            [NotNull] IKELiteCoreSettingsProvider coreSettingsProvider,
            [NotNull] IJobQueueEditor jobQueueEditor,
            [NotNull] IPrintedFormManager printedFormManager)
        {
            // Every dependency is checked here, so a missing registration fails when the object is
            // built rather than during a print.
            if (printClientFactory == null)
                throw new ArgumentNullException("printClientFactory");
            if (priorityDetector == null)
                throw new ArgumentNullException("priorityDetector");
            if (coreSettingsProvider == null)
                throw new ArgumentNullException("coreSettingsProvider");
            if (jobQueueEditor == null)
                throw new ArgumentNullException("jobQueueEditor");
            if (printedFormManager == null)
                throw new ArgumentNullException("printedFormManager");
            this.printClientFactory = printClientFactory;
            this.priorityDetector = priorityDetector;
            this.coreSettingsProvider = coreSettingsProvider;
            this.jobQueueEditor = jobQueueEditor;
            this.printedFormManager = printedFormManager;
        }

        public PrintedFormOrder Execute(IAccount account, IDC dc, IDocument document)
        {
            PrintResult printResult = StartPrint(account, dc, document);
            // Previous printed-form info is removed before the exception check, so it is gone even
            // when this print attempt fails.
            printedFormManager.RemovePreviousPrintedFormInfo(dc, document);
            if (printResult.Exception != null)
                throw printResult.Exception;
            // An order is created for every status that has no exception, not only for Completed.
            PrintedFormOrder printedFormOrder = printedFormManager.CreateFormOrder(printResult.TaskId, account, dc, document);
            // Any status other than Completed leaves the order without a queued load job. The job
            // carries the order's ParentDocumentId and this printResult, and LoadPrintedFormTask
            // uses them later.
            if (printResult.Status == PrintStatus.Completed)
                jobQueueEditor.AddJob(new LoadPrintedFormJob(printedFormOrder.Id, dc.Id, printedFormOrder.ParentDocumentId, account, printResult));

            return printedFormOrder;
        }

        private PrintResult StartPrint(IAccount account, IDC dc, IDocument document)
        {
            IPrintedFormsClient printClient = printClientFactory.Create(account);
            // The priority is decided per circulation: low when the detector reports it, otherwise
            // normal.
            var priority = priorityDetector.IsLowPriority(dc) ? Priority.LowPriority : Priority.NormalPriority;
            PrintResult startResult = printClient.StartPrint(document, priority);
            // Any status other than Executing is returned at once, with no polling.
            if (startResult.Status == PrintStatus.Executing)
                return WaitPrintResult(printClient, startResult.TaskId);
            return startResult;
        }

        private PrintResult WaitPrintResult(IPrintedFormsClient printClient, Guid taskId)
        {
            // The timeout comes from settings. For example, 60 seconds with one-second intervals
            // allows about 60 calls to GetPrintResult.
            TimeSpan totalTime = TimeSpan.FromSeconds(coreSettingsProvider.Settings.PrintFormOrderTimeOutInSeconds);
            return Repeat.Method(() => printClient.GetPrintResult(taskId))
                .In(ConstantTimeIntervals.FromSeconds(1))
                .While(x => x.Status == PrintStatus.Executing)
                .StopAfter(totalTime)
                .Result;
        }

        private readonly IPrintedFormTaskPriorityDetector priorityDetector;
        private readonly IPrintedFormsClientFactory printClientFactory;
        private readonly IKELiteCoreSettingsProvider coreSettingsProvider;
        private readonly IJobQueueEditor jobQueueEditor;
        private readonly IPrintedFormManager printedFormManager;
    }
}
