/*
 * Error for a print task the service reports as unknown or not found. It is raised both from the
 * "UnknownTask" error code and from a NotFound task status. All three constructors use one shared
 * message.
 */
using JetBrains.Annotations;
using KE.API.FSprinterV3.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions
{
    public class FSPrinterNotFoundException : FSPrinterServiceException
    {
        /// <summary>
        /// PrintResultCreator uses this overload when a task has NotFound status but no ErrorInfo,
        /// so TechInformation is null.
        /// </summary>
        public FSPrinterNotFoundException([CanBeNull] System.Exception exception = null)
            : base(message, exception, true)
        {
        }

        public FSPrinterNotFoundException([CanBeNull] ErrorInfo errorInfo, [CanBeNull] System.Exception exception = null)
            : base(message, errorInfo, exception, true)
        {
        }

        public FSPrinterNotFoundException([CanBeNull] FSprinterHttpErrorResponse errorResponse, [CanBeNull] System.Exception exception = null)
            : base(message, errorResponse, exception, true)
        {
        }

        private static readonly string message = PrintedFormsExceptionMessages.NotFoundExceptionMessages.message;
    }
}
