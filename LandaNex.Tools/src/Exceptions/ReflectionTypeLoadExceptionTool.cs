/*
 * Formats a ReflectionTypeLoadException's loader exceptions as one numbered line each, e.g. "1.
 * System.IO.FileNotFoundException: message", joined by new lines; null input or no loader
 * exceptions yields an empty string.
 */
using System;
using System.Linq;
using System.Reflection;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Exceptions
{
    public class ReflectionTypeLoadExceptionTool : IReflectionTypeLoadExceptionTool
    {
        public string ConvertLoaderExceptionsToString(ReflectionTypeLoadException exception)
        {
            if (exception == null || exception.LoaderExceptions == null || exception.LoaderExceptions.Length == 0)
                return string.Empty;
            return string.Join(Environment.NewLine, exception.LoaderExceptions.Select((exc, index) => string.Format("{0}. {1}: {2}", index + 1, exc.GetType().FullName, exc.Message)));
        }
    }
}
