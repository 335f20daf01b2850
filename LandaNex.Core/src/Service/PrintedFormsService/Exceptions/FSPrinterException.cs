/*
 * Generic failure for printed-form preparation, used whenever a service error is not one of the
 * specifically recognised codes. Each constructor passes a fixed user-facing message and
 * doNotWrapInKEWebServiceException = true to FSPrinterServiceException.
 */
using JetBrains.Annotations;
using KE.API.FSprinterV3.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions
{
    public class FSPrinterException : FSPrinterServiceException
    {
        /// <summary>
        /// No structured error object is available here, so TechInformation stays null and only the
        /// inner exception carries details.
        /// </summary>
        public FSPrinterException([CanBeNull] System.Exception exception = null)
            : base("При подготовке печатной формы произошла ошибка. Нажмите «Подготовить печатную форму» еще раз. Если ошибка повторится, обратитесь в техподдержку.", exception, true)
        {
        }

        /// <summary>
        /// The error code is concatenated into the user message, and errorInfo is formatted into
        /// TechInformation by the base class.
        /// </summary>
        public FSPrinterException([NotNull] string errorCode, [CanBeNull] ErrorInfo errorInfo, [CanBeNull] System.Exception exception = null)
            : base("При подготовке печатной формы произошла ошибка (код ошибки: " + errorCode + "). Нажмите «Подготовить печатную форму» еще раз. Если ошибка повторится, обратитесь в техподдержку.", errorInfo, exception, true)
        {
        }

        /// <summary>
        /// Same message as the ErrorInfo overload, but TechInformation comes from the HTTP error
        /// body, including any Properties entries.
        /// </summary>
        public FSPrinterException([NotNull] string errorCode, [CanBeNull] FSprinterHttpErrorResponse errorResponse, [CanBeNull] System.Exception exception = null)
            : base("При подготовке печатной формы произошла ошибка (код ошибки: " + errorCode + "). Нажмите «Подготовить печатную форму» еще раз. Если ошибка повторится, обратитесь в техподдержку.", errorResponse, exception, true)
        {
        }

        private const string messagePartOne = "При подготовке печатной формы произошла ошибка";
        private const string messagePartTwo = "Нажмите «Подготовить печатную форму» еще раз. Если ошибка повторится, обратитесь в техподдержку.";
    }
}
