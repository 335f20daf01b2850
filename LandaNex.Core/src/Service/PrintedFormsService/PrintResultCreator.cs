/*
 * Maps printing-service task data onto the app's PrintResult. Status values are translated between
 * the two PrintStatus enums. Failed results carry an FSPrinterServiceException chosen from the
 * task's error code. The error-code mapping mirrors FSprinterHttpErrorResponse handling in
 * FSprinterHttpExceptionHandler, so failures found by polling and failures returned over HTTP give
 * the same exception types.
 */
using System;
using KE.API.FSprinterV3.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions;
using PrintStatus = TelnoVik.GARLENOR.LandaNex.Core.Data.PrintStatus;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public class PrintResultCreator : IPrintResultCreator
    {
        /// <summary>
        /// The task's status is not checked here. PrintedFormsClient calls this only for tasks
        /// without ErrorInfo and with Executing or Completed status, and the Exception field is
        /// left null.
        /// </summary>
        public PrintResult GetExecutingOrCompletedPrintResultFor(PrintTask printTask)
        {
            if (printTask == null)
                throw new ArgumentNullException("printTask");
            return new PrintResult
                {
                    TaskId = printTask.TaskId,
                    Status = ConvertStatus(printTask.Status),
                    ContentUri = printTask.ResultUri,
                    ContentMimeType = printTask.ResultMimeType
                };
        }

        public PrintResult GetFailedPrintResultFor(PrintTask printTask)
        {
            if (printTask == null)
                throw new ArgumentNullException("printTask");
            // The task id is kept, so a caller can still identify which task failed.
            return GetFailedPrintResult(printTask.TaskId, GetExceptionFor(printTask));
        }

        /// <summary>
        /// Also used directly with Guid.Empty when the task could not be created at all. A null
        /// exception is rejected, so every failed result carries an exception.
        /// </summary>
        public PrintResult GetFailedPrintResult(Guid taskId, FSPrinterServiceException exception)
        {
            if (exception == null)
                throw new ArgumentNullException("exception");
            return new PrintResult
                {
                    TaskId = taskId,
                    Status = PrintStatus.Failed,
                    ContentUri = null,
                    ContentMimeType = null,
                    Exception = exception
                };
        }

        /// <summary>
        /// Failed and NotFound both collapse to Failed. Any unlisted service status becomes None
        /// rather than throwing.
        /// </summary>
        private PrintStatus ConvertStatus(KE.API.FSprinterV3.TransportObjects.PrintStatus status)
        {
            switch (status)
            {
            case KE.API.FSprinterV3.TransportObjects.PrintStatus.Executing:
                return PrintStatus.Executing;
            case KE.API.FSprinterV3.TransportObjects.PrintStatus.Completed:
                return PrintStatus.Completed;
            case KE.API.FSprinterV3.TransportObjects.PrintStatus.Failed:
            case KE.API.FSprinterV3.TransportObjects.PrintStatus.NotFound:
                return PrintStatus.Failed;
            default:
                return PrintStatus.None;
            }
        }

        /// <summary>
        /// Without ErrorInfo, only the task status distinguishes a missing task from a generic
        /// failure.
        /// </summary>
        private FSPrinterServiceException GetExceptionFor(PrintTask printTask)
        {
            var errorInfo = printTask.ErrorInfo;
            if (errorInfo == null)
            {
                if (printTask.Status == KE.API.FSprinterV3.TransportObjects.PrintStatus.NotFound)
                    return new FSPrinterNotFoundException((Exception)null);
                return new FSPrinterException((Exception)null);
            }
            // An unrecognised code, such as any code other than the three listed, produces the
            // generic exception with that code shown to the user.
            switch (errorInfo.ErrorCode)
            {
            case "ResolveFailed":
                return new FSPrinterResolveFailedException(errorInfo);
            case "GfvIsNotSupported":
                return new FSPrinterGfvIsNotSupportedException(errorInfo);
            case "UnknownTask":
                return new FSPrinterNotFoundException(errorInfo);
            default:
                return new FSPrinterException(errorInfo.ErrorCode, errorInfo);
            }
        }
    }
}
