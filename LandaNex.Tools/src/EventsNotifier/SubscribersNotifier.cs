/*
 * Keeps subscribers per event type and delivers events to them asynchronously through an
 * INotificatorQueue. Notify posts one fan-out step to the queue. That step copies the subscriber
 * list for the event's type under a read lock, then posts one delivery per subscriber, so each
 * handler runs as its own queued item. Lists are keyed by the type argument T that the caller
 * supplies, not by the runtime type of the event: Notify<BaseEvent>(derived) reaches only
 * subscribers registered for BaseEvent. A reader-writer lock guards the map, and failures are
 * logged rather than thrown back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.Queue;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier
{
    [InstanceIsThreadSafe]
    public class SubscribersNotifier : ISubscribersNotifier
    {
        public SubscribersNotifier([NotNull] INotificatorQueue notificatorQueue, [NotNull] ILog logger)
        {
            if(notificatorQueue == null)
                throw new ArgumentNullException("notificatorQueue");
            if(logger == null)
                throw new ArgumentNullException("logger");

            this.notificatorQueue = notificatorQueue;
            this.logger = logger;
        }

        #region ISubscribersNotifier Members

        /// <summary>
        /// Adding the same instance twice for one T throws InvalidOperationException. The same
        /// instance may still subscribe to several different event types.
        /// </summary>
        public void AddSubscriber<T>([NotNull] IEventSubscriber<T> eventSubscriber) where T : class, IEvent
        {
            if(eventSubscriber == null)
                throw new ArgumentNullException("eventSubscriber");
            subscribersLock.EnterWriteLock();
            try
            {
                List<IEventSubscriber> list;
                // The list for a type is created on its first subscription; RemoveSubscriber does
                // not remove emptied lists from the map.
                if(!subscribers.TryGetValue(typeof(T), out list))
                    subscribers.Add(typeof(T), list = new List<IEventSubscriber>());
                foreach(var subscriber in list)
                {
                    if(IsSameSubscribers(subscriber, eventSubscriber))
                        throw new InvalidOperationException("Подписчик уже подписан на событие.");
                }
                list.Add(eventSubscriber);
            }
            finally
            {
                subscribersLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// An unknown event type or a subscriber that is not found is silently ignored. At most one
        /// entry matches, because AddSubscriber refuses duplicates.
        /// </summary>
        public void RemoveSubscriber<T>([NotNull] IEventSubscriber<T> eventSubscriber) where T : class, IEvent
        {
            if(eventSubscriber == null)
                throw new ArgumentNullException("eventSubscriber");
            subscribersLock.EnterWriteLock();
            try
            {
                List<IEventSubscriber> list;
                if(!subscribers.TryGetValue(typeof(T), out list))
                    return;
                for(var i = 0; i < list.Count; ++i)
                {
                    if(IsSameSubscribers(eventSubscriber, list[i]))
                    {
                        list.RemoveAt(i);
                        return;
                    }
                }
            }
            finally
            {
                subscribersLock.ExitWriteLock();
            }
        }

        public void Notify<T>([NotNull] T anEvent) where T : class, IEvent
        {
            if(anEvent == null)
                throw new ArgumentNullException("anEvent");
            // Returns at once; delivery happens later on whatever thread the queue uses. The event
            // itself is the posted state, so a type-routing queue picks the queue from the event's
            // QueueType.
            notificatorQueue.Post(PostSubscribersNotification, anEvent);
        }

        #endregion

        public int SubscribersCount
        {
            get
            {
                subscribersLock.EnterReadLock();
                try
                {
                    // Counts subscriptions across all event types, so an instance subscribed to
                    // two types counts twice.
                    return subscribers.Values.Sum(list => list.Count);
                }
                finally
                {
                    subscribersLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Identity comparison: two distinct instances that are otherwise equal are both accepted
        /// as separate subscribers.
        /// </summary>
        private static bool IsSameSubscribers([NotNull] IEventSubscriber eventSubscriber1,
                                              [NotNull] IEventSubscriber eventSubscriber2)
        {
            return ReferenceEquals(eventSubscriber1, eventSubscriber2);
        }

        private void PostSubscribersNotification<T>([NotNull] T anEvent) where T : class, IEvent
        {
            try
            {
                IEventSubscriber[] eventSubscribers;
                subscribersLock.EnterReadLock();
                try
                {
                    List<IEventSubscriber> list;
                    if(!subscribers.TryGetValue(typeof(T), out list))
                        return;
                    // Copying to an array lets the lock be released before posting. Add and Remove
                    // can then proceed at the same time, but a subscriber added after this point
                    // misses the event, and one removed after it may still receive it.
                    eventSubscribers = list.ToArray();
                }
                finally
                {
                    subscribersLock.ExitReadLock();
                }
                foreach(var eventSubscriber in eventSubscribers)
                {
                    // Event and subscriber are packed into one state object because Post takes a
                    // single state argument.
                    var paramsObj = new LandaNexTuple<T, IEventSubscriber>(anEvent, eventSubscriber);
                    notificatorQueue.Post(paramsCurrent =>
                        {
                            try
                            {
                                // The cast holds because the list for typeof(T) is filled only
                                // through AddSubscriber<T>, which accepts only
                                // IEventSubscriber<T>.
                                var subscriber = (IEventSubscriber<T>)paramsCurrent.Item2;
                                var s = paramsCurrent.Item1;
                                subscriber.OnEvent(s);
                            }
                            catch(Exception exc2)
                            {
                                // A failing handler is logged with its exception. The other
                                // subscribers are unaffected because each delivery is a separate
                                // queued item.
                                logger.Error(string.Format("Ошибка при обработке подписчика события {0}: ", typeof(T)), exc2);
                            }
                        }, paramsObj);
                }
            }
            catch(Exception exc)
            {
                // Errors while building the list are caught here so the queue's thread never sees
                // them.
                logger.Error(string.Format("Ошибка при формировании списка подписчиков для события {0}: ", typeof(T)), exc);
            }
        }

        [NotNull]
        private readonly INotificatorQueue notificatorQueue;

        [NotNull]
        private readonly ILog logger;

        [NotNull]
        private readonly ReaderWriterLockSlim subscribersLock = new ReaderWriterLockSlim();

        [NotNull]
        private readonly Dictionary<Type, List<IEventSubscriber>> subscribers = new Dictionary<Type, List<IEventSubscriber>>();
    }
}
