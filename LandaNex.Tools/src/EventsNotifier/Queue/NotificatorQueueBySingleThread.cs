/*
 * Runs posted actions one at a time, in posting order, on a single background thread that the
 * first Post starts. Post enqueues a closure under a lock and signals an auto-reset event. The
 * loop takes one action per pass and waits on the event while the queue is empty. An exception
 * from an action is logged and the loop goes on with the next action.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using log4net;

using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.Queue
{
    [InstanceIsThreadSafe]
    public class NotificatorQueueBySingleThread : INotificatorQueue
    {
        public NotificatorQueueBySingleThread([NotNull] ILog logger)
        {
            if(logger == null)
                throw new ArgumentNullException("logger");
            this.logger = logger;
        }

        #region INotificatorQueue Members

        public void Post<T>([NotNull] Action<T> action, [NotNull] T state)
        {
            lock(queueSyncRoot)
            {
                queue.Enqueue(() => action(state));
            }
            // Set comes after the enqueue. AutoResetEvent keeps the signal until a waiter consumes
            // it, so a Set made before the loop reaches WaitOne still wakes it.
            newEventArriveEvent.Set();
            if(thread != null)
                return;
            // Double-checked creation: the volatile field lets the unlocked check above see a
            // thread another caller already started, and the second check under the lock makes
            // sure only one thread is created.
            lock(threadSyncRoot)
            {
                if(thread != null)
                    return;
                thread = new Thread(ThreadLoop)
                    {
                        IsBackground = true,
                        Name = GetType().ToString()
                    };
                thread.Start();
            }
        }

        #endregion

        private void ThreadLoop()
        {
            while (true)
            {
                Action action = null;
                lock (queueSyncRoot)
                {
                    if (queue.Count > 0)
                        action = queue.Dequeue();
                }
                // The loop waits only when it found the queue empty. After waking it checks the
                // queue again, so actions enqueued while an action was running are still picked
                // up.
                if (action == null)
                    newEventArriveEvent.WaitOne();
                else
                {
                    try
                    {
                        action();
                    }
                    catch (Exception exc2)
                    {
                        // The log message names action.Target, the object the queued closure
                        // belongs to.
                        logger.Error(string.Format("Ошибка при обработке подписчика события {0}: {1}", action.Target, exc2));
                    }
                }
            }
        }

        [NotNull]
        private readonly ILog logger;

        [CanBeNull]
        private volatile Thread thread;

        [NotNull]
        private readonly AutoResetEvent newEventArriveEvent = new AutoResetEvent(false);

        [NotNull]
        private readonly object threadSyncRoot = new object();

        [NotNull]
        private readonly object queueSyncRoot = new object();

        [NotNull]
        private readonly Queue<Action> queue = new Queue<Action>();
    }
}
