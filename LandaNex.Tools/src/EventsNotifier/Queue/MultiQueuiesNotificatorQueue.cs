/*
 * Sends each posted action to one of several inner queues, chosen by the queue type of the posted
 * state. Inner queues are created lazily through a factory, one per QueueType, so work for
 * different types runs independently; for example, Model events are not held up behind System
 * work. A state that is not an IEvent goes to the System queue. A reader-writer lock guards the
 * map of queues: a lookup first tries under the read lock, then takes the write lock and checks
 * again before adding.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using log4net;

using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.Queue
{
    [InstanceIsThreadSafe]
    public class MultiQueuiesNotificatorQueue : INotificatorQueue
    {
        /// <summary>
        /// The null check runs after the chained constructor, but the lambda only captures logger
        /// and is not called yet, so a null logger still throws before any queue exists.
        /// </summary>
        public MultiQueuiesNotificatorQueue([NotNull] ILog logger)
            : this(() => new NotificatorQueueBySingleThread(logger))
        {
            if(logger == null)
                throw new ArgumentNullException("logger");
        }
        public MultiQueuiesNotificatorQueue([NotNull] Func<INotificatorQueue> notificatorQueueFactory)
        {
            if(notificatorQueueFactory == null)
                throw new ArgumentNullException("notificatorQueueFactory");
            this.notificatorQueueFactory = notificatorQueueFactory;
        }

        #region INotificatorQueue Members

        public void Post<T>([NotNull] Action<T> action, [NotNull] T state)
        {
            if(action == null)
                throw new ArgumentNullException("action");
            // A state equal to default(T) is rejected, so for value types zero or false also
            // throw: Post(a, 0) with T as int raises ArgumentNullException.
            if(Equals(state, default(T)))
                throw new ArgumentNullException("state");
            var queue = GetQueue(state);
            queue.Post(action, state);
        }

        #endregion

        [NotNull]
        private INotificatorQueue GetQueue([NotNull] object state)
        {
            var eventState = state as IEvent;
            var queueType = ReferenceEquals(eventState, null) ? QueueType.System : eventState.QueueType;
            queuesLock.EnterReadLock();
            INotificatorQueue queue;
            try
            {
                if(queues.TryGetValue(queueType, out queue))
                    return queue;
            }
            finally
            {
                queuesLock.ExitReadLock();
            }
            // The factory is called outside the write lock. If another thread registers a queue
            // for the same type in the meantime, the one created here is left unused and the
            // registered one is returned.
            var newQueue = notificatorQueueFactory();
            queuesLock.EnterWriteLock();
            try
            {
                if(queues.TryGetValue(queueType, out queue))
                    return queue;
                queues.Add(queueType, newQueue);
                return newQueue;
            }
            finally
            {
                queuesLock.ExitWriteLock();
            }
        }

        [NotNull]
        private readonly Func<INotificatorQueue> notificatorQueueFactory;

        [NotNull]
        private readonly ReaderWriterLockSlim queuesLock = new ReaderWriterLockSlim();

        [NotNull]
        private readonly Dictionary<QueueType, INotificatorQueue> queues = new Dictionary<QueueType, INotificatorQueue>();
    }
}
