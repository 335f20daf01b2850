/*
 * Adapts a log4net ILog to the project's ILogger interface. Each level method, with or without an
 * exception, forwards to the ILog method of the same name. Subclasses therefore only choose which
 * named logger to wrap.
 */
using System;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers
{
    public abstract class LoggerBase : ILogger
    {
        protected LoggerBase([NotNull] ILog log)
        {
            // A null log is rejected here so that none of the forwarding methods needs its own
            // null check.
            this.log = log ?? throw new ArgumentNullException(nameof(log));
        }

        public void Debug(object message)
        {
            log.Debug(message);
        }

        public void Debug(object message, Exception exception)
        {
            log.Debug(message, exception);
        }

        public void Info(object message)
        {
            log.Info(message);
        }

        public void Info(object message, Exception exception)
        {
            log.Info(message, exception);
        }

        public void Warn(object message)
        {
            log.Warn(message);
        }

        public void Warn(object message, Exception exception)
        {
            log.Warn(message, exception);
        }

        public void Error(object message)
        {
            log.Error(message);
        }

        public void Error(object message, Exception exception)
        {
            log.Error(message, exception);
        }

        public void Fatal(object message)
        {
            log.Fatal(message);
        }

        public void Fatal(object message, Exception exception)
        {
            log.Fatal(message, exception);
        }

        private readonly ILog log;
    }
}
