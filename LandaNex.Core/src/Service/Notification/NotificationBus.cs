/*
 * Routes subscribing, unsubscribing, event delivery and subscriber counting to one
 * SubscribersNotifier, which is built over a multi-queue notificator queue. A
 * SubsribersCountLogger reads the count from that same notifier and, before each new subscriber is
 * added, may write the count to the log. The parameterless constructor chains down to build the
 * logger first, then the queue, then the notifier, then the count logger, so every part shares one
 * logger and one queue.
 */
using log4net;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.Queue;
using LandaNex.Common.Tools.Attributes;

#pragma warning disable RECS0130
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification
#pragma warning restore RECS0130
{
    /// <summary>
    /// Thread safety relies on SubscribersNotifier. This class only delegates.
    /// </summary>
    [InstanceIsThreadSafe]
    public class NotificationBus : INotificationBus
    {
        [NotNull]
        private readonly SubsribersCountLogger subsribersCountLogger;
        [NotNull]
        private readonly SubscribersNotifier subscribersNotifier;

        /// <summary>
        /// The container calls this constructor. It supplies a logger named "Notification", and
        /// that logger is passed to the queue, the notifier and the count logger alike.
        /// </summary>
        [ContainerConstructor]
        public NotificationBus() : this(LogManager.GetLogger("Notification"))
        {
        }

        private NotificationBus([NotNull] ILog logger) : this(new MultiQueuiesNotificatorQueue(logger), logger)
        {
        }

        private NotificationBus([NotNull] INotificatorQueue notificatorQueue, [NotNull] ILog logger)
        {
            subscribersNotifier = new SubscribersNotifier(notificatorQueue, logger);
            // This must follow the notifier's creation, because the count logger keeps a reference
            // to the notifier and reads SubscribersCount through it.
            subsribersCountLogger = new SubsribersCountLogger(subscribersNotifier, logger);
        }

        [NotNull]
        public ISubscriberAdaptersComposer<TEvent> ForEvent<TEvent>() where TEvent : class, IEvent
        {
            // A new composer per call, so subscription settings are never shared between callers.
            return new SubscriberAdaptersComposer<TEvent>(this);
        }

        public void AddSubscriber<T>([NotNull] IEventSubscriber<T> eventSubscriber) where T : class, IEvent
        {
            // Counting happens before adding, so the logged number leaves out the subscriber being
            // added.
            subsribersCountLogger.LogCurrent();
            subscribersNotifier.AddSubscriber(eventSubscriber);
        }

        public void RemoveSubscriber<T>([NotNull] IEventSubscriber<T> eventSubscriber) where T : class, IEvent
        {
            subscribersNotifier.RemoveSubscriber(eventSubscriber);
        }

        public void Notify<T>([NotNull] T anEvent) where T : class, IEvent
        {
            subscribersNotifier.Notify(anEvent);
        }

        public int SubscribersCount
        {
            get { return subscribersNotifier.SubscribersCount; }
        }
    }
}
