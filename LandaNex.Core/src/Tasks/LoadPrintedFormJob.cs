/*
 * Job that fetches a printed form that the print service has finished, identified by print order,
 * document circulation and document, and carrying the PrintResult from the request step. Init
 * loads the circulation to build a display text from its form name. LoadPrintedFormTask is the
 * main task. When a printer-service exception occurs, ProcessException marks the print order
 * Failed and hands the error to the printed-forms error processor in a committed session. Two such
 * jobs are duplicates when they share the circulation and document, whatever their print order or
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class LoadPrintedFormJob : DCJob
    {
        public LoadPrintedFormJob(Guid printOrderId, Guid dcId, Guid documentId, [CanBeNull] IAccount account, PrintResult printResult)
            : base(JobType.jtStandard, account)
        {
            PrintOrderId = printOrderId;
            this.dcId = dcId;
            DocumentId = documentId;
            PrintResult = printResult;
            // Until Init runs, Text() returns the plain default text.
            JobText = defaultText;
        }

        public override void ProcessException(Exception exception)
        {
            // The printer-service exception is searched for among inner exceptions, so it is still
            // handled when wrapped. Any other exception is ignored, and the base transactional
            // handling is not called.
            FSPrinterServiceException serviceException = exception.FindInnerException<FSPrinterServiceException>();
            if (serviceException == null)
                return;
            using (ISessionContainer container = KEContainer.Instance.Get<ISessionContainerFactory>().GetSessionCommitedContainer(true))
            {
                // This throws if the print order has been deleted, and in that case the error
                // processor is not reached.
                PrintedFormOrder printOrder = SetPrintOrderStatus(container);
                container.Get<IPrintedFormsErrorProcessor>().Process(DCId, printOrder.ParentDocumentId, serviceException);
            }
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            // Replaces the default capability that CanExecute, CanSkip and CanCancel use, and is
            // typed on the same exception that ProcessException handles.
            return new NoRepeatForExceptionContinuationCapability<FSPrinterServiceException>();
        }

        public override void Init(IDCManager dcManager)
        {
            base.Init(dcManager);
            CalculateJobText(dcManager);
        }

        public override string Text()
        {
            return JobText;
        }

        public override bool IsMainTask(ITask task)
        {
            return task is LoadPrintedFormTask;
        }

        public override Guid DCId { get { return dcId; } }
        public Guid PrintOrderId { get; }
        public Guid DocumentId { get; }
        public PrintResult PrintResult { get; }

        public override bool EqualsJob(IJob job)
        {
            if (!base.EqualsJob(job))
                return false;
            var loadPrintedFormJob = job as LoadPrintedFormJob;
            // PrintOrderId and PrintResult are not compared, so a second request for the same
            // document counts as a duplicate of a queued one.
            return loadPrintedFormJob != null && loadPrintedFormJob.DCId == DCId && loadPrintedFormJob.DocumentId == DocumentId;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // LoadPrintedFormTask comes before whatever task types the base job adds.
            return new[] {typeof(LoadPrintedFormTask)}.Concat(base.GetTaskTypesInternal());
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            // Returns no account-update tasks, so this job adds none.
            yield break;
        }

        private PrintedFormOrder SetPrintOrderStatus(ISessionContainer container)
        {
            IPrintedFormOrderManager orderManager = container.Get<IPrintedFormOrderManager>();
            PrintedFormOrder order = orderManager.Find(PrintOrderId);
            if (order == null)
                throw new ApplicationException("Задание на печать не найдено.");
            // The order is looked up first only to fail loudly when it is missing. SetStatus then
            // works on the id.
            orderManager.SetStatus(PrintOrderId, PrintStatus.Failed);
            return order;
        }

        private void CalculateJobText(IDCManager dcManager)
        {
            // If FindDC returns null, every cast below yields null and the default text is used.
            IDC document = dcManager.FindDC(dcId);
            string formName = null;
            IFnsReportDC fnsReportDocument = document as IFnsReportDC;
            // The circulation kinds are tried in a fixed order: FNS report, PFR report, statistics
            // report, then FSS, which gets a fixed form name.
            if (fnsReportDocument != null)
                formName = fnsReportDocument.GetReport().FormNameFromKnd;
            else
            {
                IPFRReportDC pfrReportDocument = document as IPFRReportDC;
                if (pfrReportDocument != null)
                    formName = pfrReportDocument.GetDocuments<PFRBunchDocument>().First(x => x.Id == DocumentId).FormName;
                else
                {
                    IStatReportDC statReportDocument = document as IStatReportDC;
                    if (statReportDocument != null)
                        formName = statReportDocument.GetReport().FormName;
                    else
                    {
                        if (document is Data.DocumentCirculations.Fss.IFssDC)
                            formName = "4-ФСС";
                    }
                }
            }
            // For example, formName "ABC" gives the default text followed by " (ABC)", while a
            // null or empty name keeps the default text.
            JobText = !string.IsNullOrEmpty(formName) ? $"Получение печатной формы ({formName})" : defaultText;
        }

        private string JobText { get; set; }

        private readonly Guid dcId;
        private const string defaultText = "Получение печатной формы";
    }
}
