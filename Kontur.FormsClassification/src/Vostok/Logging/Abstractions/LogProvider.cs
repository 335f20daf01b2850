/*
 * Get hands out a new SilentLog on each call, and ForContext returns the given log unchanged,
 * ignoring T.
 */
namespace Vostok.Logging.Abstractions
{
    public static class LogProvider
    {
        public static ILog Get()
        {
            return new SilentLog();
        }

        public static ILog ForContext<T>(this ILog log)
        {
            return log;
        }
    }
}
