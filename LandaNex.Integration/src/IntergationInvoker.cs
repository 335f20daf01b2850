/*
 * Runs integration calls so that each exception is logged, then either swallowed or rethrown as an
 * IntegrationApplicationException built by IntergrationExceptionFactory.Create. InvokeSafely logs
 * and swallows. Both Invoke overloads log, wrap and throw, so callers see one exception type with
 * the original kept as the inner exception.
 */
using System;
using System.Reflection;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    internal static class IntergationInvoker
    {
        public static void InvokeSafely([NotNull] Action processFunc)
        {
            Invoke(processFunc, false);
        }

        public static void Invoke([NotNull] Action processFunc)
        {
            Invoke(processFunc, true);
        }

        public static TResult Invoke<TResult>([NotNull] Func<TResult> processFunc)
        {
            try
            {
                return processFunc();
            }
            catch (Exception e)
            {
                LogException(e);
                // The original becomes the inner exception and keeps its own stack there, while
                // the wrapper's message lists the whole exception chain.
                throw IntergrationExceptionFactory.Create(e);
            }
        }

        private static void Invoke([NotNull] Action processFunc, bool throwException)
        {
            try
            {
                processFunc();
            }
            catch (Exception e)
            {
                LogException(e);
                if (throwException)
                    throw IntergrationExceptionFactory.Create(e);
            }
        }

        private static void LogException(Exception exception)
        {
            // Finds a type-load failure through the finder so that its loader errors can head the
            // log message.
            var reflectionTypeLoadException = new InnerExceptionFinder().FindFirst<ReflectionTypeLoadException>(exception);
            var loaderExceptionsString = new ReflectionTypeLoadExceptionTool().ConvertLoaderExceptionsToString(reflectionTypeLoadException);
            // Blank loader text falls back to the plain 'Exception:' prefix; the exception object
            // is logged in both cases.
            string message = !string.IsNullOrWhiteSpace(loaderExceptionsString) ? CreateMessage(loaderExceptionsString) : "Exception:";
            log.Error(message, exception);
        }

        private static string CreateMessage(string loaderExceptionsString)
        {
            var r = new System.Text.StringBuilder();
            // Uses Append and not AppendLine so the two phrases share the first line, with the
            // loader errors following on their own lines.
            r.Append("Unhandled exception. ");
            r.AppendLine("The following issues occurred during types loading:");
            r.AppendLine(loaderExceptionsString);
            return r.ToString();
        }

        private static readonly ILog log = LogManager.GetLogger("");
    }
}
