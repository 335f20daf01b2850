/*
 * Joins an exception's message with the messages of each nested inner exception, outermost first,
 * without separators.
 */
using System;

namespace TelnoVik.Formats
{
    internal static class ExceptionExtensions
    {
        public static string GetFormatExceptionMessage(this Exception exception)
        {
            return exception.InnerException == null
                       ? exception.Message
                       : exception.Message + GetFormatExceptionMessage(exception.InnerException);
        }
    }
}
