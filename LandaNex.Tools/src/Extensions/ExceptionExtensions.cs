/*
 * Extension helpers for exceptions: finding the first help link along the inner-exception chain,
 * finding the first exception of a given type in that chain, and formatting an exception as a
 * string for metrics.
 */
using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class ExceptionExtensions
    {
        [CanBeNull]
        public static string GetHelpLink([CanBeNull] this Exception exception)
        {
            Exception currentException = exception;
            // Starts at the given exception and follows InnerException until one has a non-empty
            // HelpLink; a null exception, or a chain where none has one, gives null.
            while (currentException != null && string.IsNullOrEmpty(currentException.HelpLink))
                currentException = currentException.InnerException;
            return currentException == null
                       ? null
                       : currentException.HelpLink;
        }

        [CanBeNull]
        [Obsolete("Use InnerExceptionFinder.FindFirst")]
        public static TException FindInnerException<TException>([CanBeNull] this Exception exception)
            where TException : class, _Exception
        {
            // Walks the chain through the _Exception interface, so TException must implement it;
            // the given exception itself is checked first.
            var nextException = exception as _Exception;
            while (nextException != null)
            {
                var resultOfType = nextException as TException;
                if (resultOfType != null)
                    return resultOfType;
                nextException = nextException.InnerException;
            }
            return null;
        }

        [NotNull]
        public static string ToMetricsString([CanBeNull] this Exception exception)
        {
            // A null exception yields the literal "Empty", so the result is never null.
            return exception == null ? "Empty" : $"[Message: {exception.Message}, StackTrace: {exception.StackTrace}]";
        }
    }
}
