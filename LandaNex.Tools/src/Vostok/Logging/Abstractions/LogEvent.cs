using System;

namespace Vostok.Logging.Abstractions
{
    /// <summary>
    /// Stands in for Vostok.Logging.Abstractions' LogEvent (not served on NuGet): one log record.
    /// </summary>
    public class LogEvent
    {
        public LogEvent(LogLevel level, DateTimeOffset timestamp, string messageTemplate, Exception exception = null)
        {
            Level = level;
            Timestamp = timestamp;
            MessageTemplate = messageTemplate;
            Exception = exception;
        }

        public LogLevel Level { get; }

        public DateTimeOffset Timestamp { get; }

        public string MessageTemplate { get; }

        public Exception Exception { get; }
    }
}
