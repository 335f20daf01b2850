/*
 * Forwards log4net events at Error level or above to the reporting client resolved from
 * KEContainer. Append hands each event to a new thread. That thread filters the event, turns it
 * into an exception, and starts one more thread that flags itself as sending and calls
 * TrySendError. The thread-static flag makes anything logged on a sending thread stop at Append.
 * Errors inside TryHandleLoggingEvent are swallowed.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Logging
{
    using System;
    using System.Threading;

    using log4net;
    using log4net.Appender;
    using log4net.Core;

    public class RichReportingLogAppender : AppenderSkeleton
    {
        protected override void Append(LoggingEvent loggingEvent)
        {
            // Events raised on a sending thread come from the reporting client and are dropped.
            if (isSendingThread)
                return;

            ExecuteAsync(
                () =>
                    {
                        TryHandleLoggingEvent(loggingEvent);
                    });
        }

        private void TryHandleLoggingEvent(LoggingEvent loggingEvent)
        {
            try
            {
                // Below Error is ignored; the recursion check drops events raised while this
                // method is already on the stack.
                if (loggingEvent.Level.Value < Level.Error.Value || StackTraceRecursionResolver.IsRecursion())
                    return;

                var client = ReportingClient;
                if (client == null)
                    return;

                var exception = FindLoggingEventException(loggingEvent);
                if (exception == null)
                    return;

                ExecuteAsync(
                    () =>
                        {
                            isSendingThread = true;
                            client.TrySendError(exception);
                        });
            }
            catch (Exception)
            {
            }
        }

        private static Exception FindLoggingEventException(LoggingEvent loggingEvent)
        {
            // The event's exception wins over its message; a string message becomes a new
            // Exception with that text, and any other message type yields null, so the event is
            // dropped.
            var exception = loggingEvent.ExceptionObject ?? loggingEvent.MessageObject as Exception;
            if (exception != null)
                return exception;

            var exceptionMessage = loggingEvent.MessageObject as string;
            if (exceptionMessage != null)
                return new Exception(exceptionMessage);

            return null;
        }

        private void ExecuteAsync(ThreadStart action)
        {
            // Each call starts a dedicated thread, so every appended event costs one thread and
            // every forwarded one a second for the send.
            new Thread(action).Start();
        }

        /// <summary>
        /// Double-checked lock, so the container is asked once; if it returns null, later calls ask
        /// again and events are dropped until it does not.
        /// </summary>
        private static TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.IReportingClient ReportingClient
        {
            get
            {
                if (reportingClient == null)
                {
                    lock (lockObject)
                    {
                        if (reportingClient == null)
                            reportingClient = KEContainer.Instance.Get<TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.IReportingClient>();
                    }
                }
                return reportingClient;
            }
        }

        private static readonly object lockObject = new object();

        /// <summary>
        /// Set only on sending threads and never cleared; each sending thread is newly created and
        /// ends after one send.
        /// </summary>
        [ThreadStatic]
        private static bool isSendingThread;
        private static TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.IReportingClient reportingClient;
    }
}
