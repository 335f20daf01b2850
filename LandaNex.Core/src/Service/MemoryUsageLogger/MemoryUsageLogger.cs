/*
 * Writes the current process memory usage to a logger from a timer callback; the default logger is
 * log4net's "MemoryUsage". The timer starts in the constructor and stops when the object is
 * disposed or finalized.
 */
using System;
using System.Threading;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.MemoryUsageLogger
{
    internal class MemoryUsageLogger : IDisposable
    {
        public MemoryUsageLogger()
            : this(LogManager.GetLogger("MemoryUsage"))
        {
        }

        /// <summary>
        /// The default period is 30*1000 ms, which gives one log line every 30 seconds.
        /// </summary>
        public MemoryUsageLogger([NotNull] ILog logger)
            : this(logger, 30*1000)
        {
        }

        public MemoryUsageLogger([NotNull] ILog logger, int period)
        {
            this.logger = logger;
            // A due time of zero logs the first entry right away, then one every period
            // milliseconds. The callback runs on a thread-pool thread.
            timer = new Timer(LogMemoryUsage, null, TimeSpan.Zero, TimeSpan.FromMilliseconds(period));
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        [NotNull]
        protected virtual SystemInformation.MemoryUsage GetMemoryUsage()
        {
            return SystemInformation.GetCurrentProcessMemoryUsage();
        }

        [NotNull]
        private string GetLoggerMessage()
        {
            return GetMemoryUsage().ToString(SystemInformation.MemoryUsage.ToStringConversionMode.OnlyValues, " ");
        }

        private void LogMemoryUsage(object state)
        {
            logger.Info(GetLoggerMessage());
        }

        private readonly ILog logger;
        private readonly Timer timer;

        ~MemoryUsageLogger()
        {
            Dispose();
        }
    }
}
