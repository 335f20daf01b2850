/*
 * Reports sent as Direct go straight to the API sender on the caller's thread. Queued reports go
 * into an aggregator, and a dedicated background thread sends them later. That thread wakes when
 * sendDelay runs out, when the aggregator raises OnReportsReady, or when Flush or Dispose sets the
 * shared event. On each pass it moves the aggregated reports into the channel queue as one task,
 * takes every task off the queue and sends each as a batch. A failed task is either put back with
 * a higher try count and a next-try time from the error timeouter, or dropped. Dispose triggers
 * one final pass, waits for the thread to finish and then closes the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using log4net;
using Reporting.Api.Client.Http;
using Reporting.Api.Client.Senders.ChannelAggregators;
using Reporting.Api.Client.Senders.ChannelQueue;
using Reporting.Api.Models;
using Reporting.Api.Models.ClientModels;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Senders
{
    public class Channel<TReport> : IChannel<TReport>, IDisposable
        where TReport : class, IReport
    {
        /// <summary>
        /// Both flags are volatile because caller threads write them and the sending thread reads
        /// them without a lock.
        /// </summary>
        private volatile bool disposed;
        private volatile bool waitingForFlush;

        private readonly IApiReportSender<TReport> apiReportSender;
        private readonly IInstanceContextProvider instanceContextProvider;
        private readonly IReportsAggregator<TReport> reportsAggregator;
        private readonly IChannelQueue<TReport> channelQueue;
        /// <summary>
        /// Dispose sets this to null, and HandleTask then treats a null timeouter as a signal to
        /// drop failed tasks.
        /// </summary>
        private IChannelErrorTimeouter channelErrorTimeouter;

        private readonly Thread sendingThread;
        /// <summary>
        /// The event is manual-reset, so the sending thread resets it after every wait. Dispose
        /// sets this field to null before its last Set, which is why the other uses go through the
        /// null-conditional operator.
        /// </summary>
        private ManualResetEvent sendEventNotifier;
        /// <summary>
        /// This is the longest the sending thread waits between passes when nothing signals it.
        /// </summary>
        private readonly TimeSpan sendDelay;

        private readonly ILog log;

        public Channel(
            [NotNull] IReportsAggregator<TReport> reportsAggregator,
            [NotNull] ChannelQueue<TReport> channelQueue,
            [NotNull] IApiReportSender<TReport> apiReportSender,
            [NotNull] IInstanceContextProvider instanceContextProvider,
            [NotNull] ChannelConfiguration channelConfiguration,
            [NotNull] ILog log)
        {
            if (reportsAggregator == null) throw new ArgumentNullException(nameof(reportsAggregator));
            if (log == null) throw new ArgumentNullException(nameof(log));
            if (apiReportSender == null) throw new ArgumentNullException(nameof(apiReportSender));
            if (channelConfiguration == null) throw new ArgumentNullException(nameof(channelConfiguration));
            if (channelQueue == null) throw new ArgumentNullException(nameof(channelQueue));
            if (instanceContextProvider == null) throw new ArgumentNullException(nameof(instanceContextProvider));

            this.reportsAggregator = reportsAggregator;
            this.channelQueue = channelQueue;
            this.apiReportSender = apiReportSender;
            this.instanceContextProvider = instanceContextProvider;
            channelErrorTimeouter = channelConfiguration.ChannelErrorTimeouter;
            sendDelay = channelConfiguration.SendDelay;
            this.log = log;

            sendEventNotifier = new ManualResetEvent(false);

            // Subscribing to the aggregator's ready event lets a batch go out before sendDelay has
            // run out.
            reportsAggregator.OnReportsReady += SetEventNotifier;

            // Making it a background thread means it cannot keep the process alive if Dispose is
            // never called.
            sendingThread = new Thread(SenderMethod) { IsBackground = true };
            sendingThread.Start();
        }

        public void Send([NotNull] TReport report, ReportDeliveryType deliveryType)
        {
            switch (deliveryType)
            {
                // Direct delivery skips the aggregator and the queue. The sender's result is
                // ignored, and any exception reaches the caller, unlike on the queued path.
                case ReportDeliveryType.Direct:
                    // ReSharper disable once AssignNullToNotNullAttribute
                    apiReportSender.Send(instanceContextProvider.GetInstanceContext(), report);
                    break;
                case ReportDeliveryType.Queued:
                    Add(report);
                    break;
                default:
                    // Any enum value other than Direct or Queued ends up here.
                    throw new NotImplementedException("Unknown delivery type");
            }
        }

        public void SendBatch([NotNull] TReport[] reports, ReportDeliveryType deliveryType)
        {
            switch (deliveryType)
            {
                case ReportDeliveryType.Direct:
                    // ReSharper disable once AssignNullToNotNullAttribute
                    apiReportSender.SendBatch(instanceContextProvider.GetInstanceContext(), reports);
                    break;
                case ReportDeliveryType.Queued:
                    Add(reports);
                    break;
                default:
                    throw new NotImplementedException("Unknown delivery type");
            }
        }

        /// <summary>
        /// Flush only makes a request and returns without waiting. The next pass then asks the
        /// aggregator for its reports with flushing set to true, and that happens just once.
        /// </summary>
        public void Flush()
        {
            waitingForFlush = true;
            sendEventNotifier?.Set();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// добавление в очередь на отправку событие
        /// </summary>
        private void Add(TReport report)
        {
            log.Debug($"Adding event [{report}] in queue");
            reportsAggregator.AddReport(report);
        }

        private void Add(TReport[] reports)
        {
            // All reports are logged on one line, for example "[a],[b]" for two reports, before
            // each is added on its own.
            log.Debug($"Adding events [{string.Join("],[", reports.Select(x => x.ToString()).ToArray())}] in queue");
            foreach (var report in reports)
            {
                reportsAggregator.AddReport(report);
            }
        }

        /// <summary>
        /// метод работы фоновой задачи отправки событий
        /// </summary>
        private void SenderMethod()
        {
            var acceptEvents = true;
            var lastTry = false;

            while (true)
            {
                // WaitOne returns either when the event is set or when sendDelay runs out.
                // Resetting right afterwards means that a Set during this pass wakes the next wait
                // at once.
                sendEventNotifier?.WaitOne(sendDelay);
                sendEventNotifier?.Reset();

                // Once disposed, acceptEvents is false. That value makes the aggregator flush, is
                // passed to Dequeue and HandleTask, and ends the loop after this pass.
                if (disposed)
                    // Since Dispose has already been called, all interested events have already been added in reports aggregator.
                    // So we can dequeue them even on not flush events.
                    acceptEvents = false;
                else if (waitingForFlush)
                {
                    waitingForFlush = false;
                    lastTry = true;
                }

                //пытаемся поместить собранные события в очередь на отправку
                FillQueueFromAggregator(lastTry | !acceptEvents);

                //получаем все задачи из очереди на отправку для того что бы передать их сендеру
                var tasks = GetTasksList(!acceptEvents);

                // Tasks are handled one after another on this thread, so a slow send holds up all
                // later tasks.
                foreach (var task in tasks)
                {
                    HandleTask(task, !acceptEvents);
                }

                // After disposal exactly one more pass runs. Dispose blocks in Join until that
                // pass returns here.
                if (!acceptEvents)
                {
                    // Dispose has already been called. Just send all incoming events and exit.
                    return;
                }

                // A flush request affects only the pass that follows it.
                if (lastTry)
                    lastTry = false;
            }
        }

        /// <summary>
        /// получаем все события из агрегатора и помещаем их в в очередь
        /// </summary>
        private void FillQueueFromAggregator(bool flushing)
        {
            // Everything the aggregator hands back becomes a single task. A null or empty result
            // adds nothing to the queue.
            var reports = reportsAggregator.GetReports(flushing);
            if (reports == null || reports.Length == 0)
                return;
            channelQueue.Enqueue(new ChannelTask<TReport>
            {
                Reports = reports
            });
        }

        private List<ChannelTask<TReport>> GetTasksList(bool lastTry)
        {
            var tasks = new List<ChannelTask<TReport>>();
            ChannelTask<TReport> task;
            // The queue is emptied until Dequeue returns null, and the lastTry flag is passed
            // through to it.
            while ((task = channelQueue.Dequeue(lastTry)) != null)
            {
                tasks.Add(task);
            }
            return tasks;
        }

        private void HandleTask(ChannelTask<TReport> task, bool lastTry)
        {
            // Empty tasks are logged and skipped, so they are never sent or retried.
            if (task?.Reports == null || task.Reports.Length == 0)
            {
                log.Error("Null or empty task received");
                return;
            }

            //если отправка прошла не успешно, то определяем что с этой задачей нужно делать дальше утилизовать/ либо попытаться отправить позже
            if (!SafetySendBatch(task.Reports))
            {
                var timeouter = channelErrorTimeouter;
                // A task is retried only when the timeouter exists and ShouldDequeue returns
                // false. With a null timeouter the expression becomes null != false, which is
                // true, so the task is dropped. On the final pass after Dispose, failed tasks are
                // always dropped.
                if (lastTry || timeouter?.ShouldDequeue(task.TryCount) != false)
                {
                    log.Error($"Failed {typeof (TReport)} in {task.TryCount} tries.");
                    return;
                }

                // The count goes up before the pause is calculated, so GetNextPauseTime gets the
                // number of the retry that comes next.
                task.TryCount++;

                //установка времени когда задача будет повторена
                task.NextTryTime = DateTime.Now.Add(timeouter.GetNextPauseTime(task.TryCount));

                // The retried task goes back into the queue and is handled again on a later pass,
                // not straight away.
                log.Warn($"Failed {typeof (TReport)} channel task, {task.TryCount} tries, next try - {task.NextTryTime}");

                //засовываем задачу в конец очереди
                channelQueue.Enqueue(task);
            }
        }

        /// <summary>
        /// An unsuccessful result and a thrown exception both come back as false, so HandleTask
        /// treats them the same. Catching here also stops an exception from escaping the sending
        /// thread.
        /// </summary>
        private bool SafetySendBatch(TReport[] reports)
        {
            try
            {
                // ReSharper disable once AssignNullToNotNullAttribute
                var result = apiReportSender.SendBatch(instanceContextProvider.GetInstanceContext(), reports);
                if (!result.Success)
                    log.Warn($"Error while sending reports of [{nameof(TReport)}] - {result.Error}");
                return result.Success;
            }
            catch (Exception ex)
            {
                log.Warn($"[ApiEventReportSender] Unable to send reports of [{nameof(TReport)}]", ex);
                return false;
            }
        }

        #region dispose

        /// <summary>
        /// This has no null check because Dispose unsubscribes it before it sets sendEventNotifier
        /// to null.
        /// </summary>
        private void SetEventNotifier()
        {
            sendEventNotifier.Set();
        }

        /// <summary>
        /// Order matters here. The disposed flag is set first so the woken thread takes its final
        /// branch. The handler is removed before the field is set to null. Set wakes the thread,
        /// and Join waits for its last pass to finish before Close, so the thread never waits on a
        /// closed handle.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
                return;

            disposed = true;
            channelErrorTimeouter = null;
            reportsAggregator.OnReportsReady -= SetEventNotifier;
            var notifier = sendEventNotifier;
            sendEventNotifier = null;
            notifier.Set();
            sendingThread.Join();
            notifier.Close();
        }

        ~Channel()
        {
            Dispose(false);
        }

        #endregion
    }
}
