/*
 * Forwards events to a subscriber that is held only by a weak reference. When the subscriber has
 * been collected, the adapter calls a collected handler instead. WhenSubscriberIsCollected has to
 * be called exactly once, before the first OnEvent.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Adaptors
{
    public class WeakReferenceEventNotifyAdapter<TEvent> : IWeakReferenceEventNotifyAdapter<TEvent>
        where TEvent : class, IEvent
    {
        public WeakReferenceEventNotifyAdapter([NotNull] IEventSubscriber<TEvent> sourceSubscriber)
        {
            if (sourceSubscriber == null) throw new ArgumentNullException("sourceSubscriber");
            this.sourceSubscriber = new WeakReference(sourceSubscriber);
        }

        public void OnEvent([NotNull] TEvent anEvent)
        {
            if (anEvent == null) throw new ArgumentNullException("anEvent");
            // Calling OnEvent before WhenSubscriberIsCollected throws, even while the subscriber
            // is still alive.
            if (collectedHandler == null) throw new InvalidOperationException("Объект WeakReferenceEventNotifyAdapter не был корректно инициализированн: collectedHandler = null.");
            var eventSubscriber = sourceSubscriber.Target as IEventSubscriber<TEvent>;
            // A collected target reads as null here. The handler then runs for every event that
            // arrives after collection, and the event itself is dropped.
            if (eventSubscriber == null)
            {
                collectedHandler();
                return;
            }
            eventSubscriber.OnEvent(anEvent);
        }

        public void WhenSubscriberIsCollected([NotNull] Action subscriberCollectedHandler)
        {
            if (subscriberCollectedHandler == null) throw new ArgumentNullException("subscriberCollectedHandler");
            // A second call throws, so the first handler can never be replaced.
            if (collectedHandler != null) throw new InvalidOperationException("Объект WeakReferenceEventNotifyAdapter уже инициализирован.");
            collectedHandler = subscriberCollectedHandler;
        }

        [NotNull] private readonly WeakReference sourceSubscriber;
        [CanBeNull] private Action collectedHandler;
    }
}
