/*
 * Error for the service's "ResolveFailed" code. The two constructors differ only in whether
 * TechInformation is built from a task's ErrorInfo or from an HTTP error response.
 */
using JetBrains.Annotations;
using KE.API.FSprinterV3.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions
{
    public class FSPrinterResolveFailedException : FSPrinterServiceException
    {
        public FSPrinterResolveFailedException([CanBeNull] ErrorInfo errorInfo, [CanBeNull] System.Exception exception = null)
            : base(message, errorInfo, exception, true)
        {
        }

        public FSPrinterResolveFailedException([CanBeNull] FSprinterHttpErrorResponse errorResponse, [CanBeNull] System.Exception exception = null)
            : base(message, errorResponse, exception, true)
        {
        }

        private static readonly string message = PrintedFormsExceptionMessages.ResolveFailedExceptionMessages.message;
    }
}
