/*
 * Lock-guarded queue of channel tasks that always hands out the task with the earliest
 * NextTryTime. Enqueue appends under the lock. Dequeue picks the earliest task and returns null
 * when that task is not yet due or the throttler refuses its report count; forcePull skips both
 * checks. A task that is handed out is charged to the throttler, and both throttler calls happen
 * under this queue's lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Reporting.Api.Models.ClientModels;
using Reporting.Api.Models.Reports;

namespace Reporting.Api.Client.Senders.ChannelQueue
{
    public class ChannelQueue<TReport> : IChannelQueue<TReport>
        where TReport : class, IReport
    {
        public ChannelQueue(IThrottler throttler, ILog log)
        {
            if (log == null)
                throw new ArgumentNullException(nameof(log));
            tasks = new List<ChannelTask<TReport>>();
            // throttler may be null, and then no rate limit applies.
            this.throttler = throttler;
            this.log = log;
        }

        private List<ChannelTask<TReport>> tasks;
        private readonly IThrottler throttler;
        private readonly ILog log;
        private readonly object lockObject = new object();

        public void Enqueue(ChannelTask<TReport> task)
        {
            lock (lockObject)
            {
                log.Debug($"Enqueue task with [{task?.Reports?.Length}] reports to [{typeof (TReport)}] queue.");
                tasks.Add(task);
            }
        }

        public ChannelTask<TReport> Dequeue(bool forcePull)
        {
            lock (lockObject)
            {
                log.Debug($"Peeking task from [{typeof (TReport)}] queue.");
                if (tasks.Count == 0)
                    return null;
                // OrderBy is stable, so among tasks with equal NextTryTime the one enqueued first
                // is chosen.
                var task =
                    tasks
                        .OrderBy(x => x.NextTryTime)
                        .First();
                if (!forcePull && (task.NextTryTime > DateTime.Now || !(throttler?.CanSend(task.Reports.Length) ?? true)))
                {
                    // A due task that is still refused was blocked by the throttler, so only that
                    // case is logged as throttling.
                    if (task.NextTryTime <= DateTime.Now)
                        log.Warn($"Throttling some [{typeof (TReport)}] events.");
                    return null;
                }
                // Rebuilds the list in sorted order without its first element, which is the same
                // task First picked because both sorts are stable over the same list.
                tasks = tasks
                    .OrderBy(x => x.NextTryTime)
                    .Skip(1)
                    .ToList();
                throttler?.WasSent(task.Reports.Length);
                log.Debug($"Peeked events [{string.Join("],[", task.Reports.Select(x => x.ToString()).ToArray())}] from [{typeof (TReport)}] queue");
                return task;
            }
        }
    }
}
