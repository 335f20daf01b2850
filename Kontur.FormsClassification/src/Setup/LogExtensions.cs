/*
 * Extension methods on ILog that forward to Info, Debug or Error only when settings.VerboseLog is
 * set. Settings are read on every call. The start and end helpers build "Start X" or "End X"
 * messages and go through DebugIfVerbose, so the same switch governs them.
 */
using Kontur.FormsClassification.Core;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification.Setup
{
    public static class LogExtensions
    {
        public static void InfoIfVerbose(this ILog log, IClassificationSettings settings, string format, params object[] args)
        {
            // When VerboseLog is false nothing is logged and format and args are never used;
            // otherwise they are passed to Info unchanged.
            if (settings.VerboseLog)
                log.Info(format, args);
        }
        public static void DebugIfVerbose(this ILog log, IClassificationSettings settings, string format, params object[] args)
        {
            if (settings.VerboseLog)
                log.Debug(format, args);
        }
        public static void ErrorIfVerbose(this ILog log, IClassificationSettings settings, string format, params object[] args)
        {
            if (settings.VerboseLog)
                log.Error(format, args);
        }
        public static void DebugStartMethodIfVerbose(this ILog log, IClassificationSettings settings, string methodName)
        {
            // The method name is interpolated here and passed as the format with no arguments.
            log.DebugIfVerbose(settings, $"Start {methodName}");
        }
        public static void DebugEndMethodIfVerbose(this ILog log, IClassificationSettings settings, string methodName)
        {
            log.DebugIfVerbose(settings, $"End {methodName}");
        }
    }
}
