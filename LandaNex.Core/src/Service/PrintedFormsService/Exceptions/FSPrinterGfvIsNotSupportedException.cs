/*
 * Error for a task the printing service rejected with the "GfvIsNotSupported" code. Both
 * constructors share one message and differ only in which error object the base class formats into
 * TechInformation.
 */
using JetBrains.Annotations;
using KE.API.FSprinterV3.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions
{
    public class FSPrinterGfvIsNotSupportedException : FSPrinterServiceException
    {
        public FSPrinterGfvIsNotSupportedException([CanBeNull] ErrorInfo errorInfo, [CanBeNull] System.Exception exception = null)
            : base(message, errorInfo, exception, true)
        {
        }

        public FSPrinterGfvIsNotSupportedException([CanBeNull] FSprinterHttpErrorResponse errorResponse, [CanBeNull] System.Exception exception = null)
            : base(message, errorResponse, exception, true)
        {
        }

        /// <summary>
        /// This message source is also used by GfvIsNotSupportedPrintedFormsException, so both
        /// exceptions show the same text.
        /// </summary>
        private static readonly string message = PrintedFormsExceptionMessages.GfvIsNotSupportedExceptionMessages.message;
    }
}
