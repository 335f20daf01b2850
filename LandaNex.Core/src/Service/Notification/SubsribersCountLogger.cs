/*
 * Writes the number of bus subscribers to the log, but only when it exceeds minCountToLog and more
 * than minSecsBetweenLogWrite seconds have passed since the last write. The time of the last write
 * is kept as ticks and read and written with Interlocked, and the clock comes from the injected
 * getCurrentDateTime.
 */
using System;
using System.Threading;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using LandaNex.Common.Tools.Attributes;

#pragma warning disable RECS0130
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification
#pragma warning restore RECS0130
{
    /// <summary>
    /// Не чаще раза в минуту пишет в лог количество текущих подписчиков шины, если это количество больше 300
    /// </summary>
    [InstanceIsThreadSafe]
    internal class SubsribersCountLogger
    {
        [NotNull]
        private readonly ISubscribersNotifier subscribersNotifier;
        [NotNull]
        private readonly ILog logger;
        [NotNull]
        private readonly Func<DateTime> getCurrentDateTime;
        private readonly uint minCountToLog;
        private readonly uint minSecsBetweenLogWrite;
        /// <summary>
        /// Starts at zero, which is DateTime.MinValue, so the first call always passes the time
        /// check.
        /// </summary>
        private long lastLogWriteTicks;

        public SubsribersCountLogger([NotNull] ISubscribersNotifier subscribersNotifier, [NotNull] ILog logger)
            : this(subscribersNotifier, logger, () => DateTime.Now, 300, 60)
        {
        }

        public SubsribersCountLogger([NotNull] ISubscribersNotifier subscribersNotifier, [NotNull] ILog logger, Func<DateTime> getCurrentDateTime, uint minCountToLog, uint minSecsBetweenLogWrite)
        {
            this.subscribersNotifier = subscribersNotifier;
            this.logger = logger;
            this.getCurrentDateTime = getCurrentDateTime;
            this.minCountToLog = minCountToLog;
            this.minSecsBetweenLogWrite = minSecsBetweenLogWrite;
        }

        public void LogCurrent()
        {
            var lastLogWriteTime = new DateTime(Interlocked.Read(ref lastLogWriteTicks));
            // With the defaults, a call 30 seconds after the last write returns here, while a call
            // 61 seconds after goes on to check the count.
            if (getCurrentDateTime().Subtract(lastLogWriteTime).TotalSeconds <= minSecsBetweenLogWrite) return;
            // Only counts strictly above minCountToLog are logged: with the default of 300, a
            // count of 300 is skipped and 301 is written.
            int subscribersCount = subscribersNotifier.SubscribersCount;
            // ReSharper disable RedundantCast
            if (subscribersCount <= (long)minCountToLog)
                return;
            // The timestamp moves only when a line is written, so calls with a small count do not
            // push back the next write.
            Interlocked.Exchange(ref lastLogWriteTicks, getCurrentDateTime().Ticks);
            // ReSharper restore RedundantCast
            logger.Info(string.Format("Количество подписчиков в шине - {0}.", subscribersCount));
        }
    }
}
