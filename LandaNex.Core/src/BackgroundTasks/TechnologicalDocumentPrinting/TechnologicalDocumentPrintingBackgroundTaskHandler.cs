/*
 * Serves as the entry point for a technological printing background task: it hands the task to the
 * printer and sorts any exception that escapes. Client and service exceptions are rethrown
 * unchanged, and every other exception goes to the printing exception handler.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrintingBackgroundTaskHandler : IBackgroundTaskHandler
    {
        public TechnologicalDocumentPrintingBackgroundTaskHandler(
            [NotNull] ITechnologicalDocumentPrinter technologicalDocumentPrinter,
            [NotNull] ITechnologicalDocumentPrintingExceptionHandler technologicalDocumentPrintingExceptionHandler)
        {
            this.technologicalDocumentPrinter = technologicalDocumentPrinter ?? throw new ArgumentNullException(nameof(technologicalDocumentPrinter));
            this.technologicalDocumentPrintingExceptionHandler = technologicalDocumentPrintingExceptionHandler ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintingExceptionHandler));
        }

        public void Handle(BackgroundTask task, ILog log)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            if (log == null)
                throw new ArgumentNullException(nameof(log));

            try
            {
                technologicalDocumentPrinter.PrintFor(task);
            }
            catch (Exception e) when (e is BackgroundTaskClientException || e is BackgroundTaskServiceException)
            {
                // The filter keeps these two exception types out of the general catch below, so
                // the printing exception handler never receives them.
                throw;
            }
            catch (Exception e)
            {
                technologicalDocumentPrintingExceptionHandler.Handle(e);
            }
        }

        private readonly ITechnologicalDocumentPrinter technologicalDocumentPrinter;
        private readonly ITechnologicalDocumentPrintingExceptionHandler technologicalDocumentPrintingExceptionHandler;
    }
}
