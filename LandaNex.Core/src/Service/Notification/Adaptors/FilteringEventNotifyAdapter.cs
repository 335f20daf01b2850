/*
 * Passes an event on to the wrapped subscriber only when the predicate returns true; rejected
 * events are dropped silently.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Adaptors
{
    public class FilteringEventNotifyAdapter<TEvent> : IEventSubscriber<TEvent> where TEvent : class, IEvent
    {
        [NotNull]
        private readonly Func<TEvent, bool> predicate;
        [NotNull]
        private readonly IEventSubscriber<TEvent> eventSubscriber;

        public FilteringEventNotifyAdapter([NotNull] Func<TEvent, bool> predicate, [NotNull] IEventSubscriber<TEvent> eventSubscriber)
        {
            if (predicate == null)
                throw new ArgumentNullException("predicate");
            if (eventSubscriber == null)
                throw new ArgumentNullException("eventSubscriber");
            this.predicate = predicate;
            this.eventSubscriber = eventSubscriber;
        }

        public void OnEvent([NotNull] TEvent anEvent)
        {
            // The predicate runs for every event on the calling thread, and any exception it
            // throws goes back to the caller of OnEvent.
            if (predicate(anEvent))
                eventSubscriber.OnEvent(anEvent);
        }
    }
}
