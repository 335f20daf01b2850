/*
 * Wraps a subscriber so that an exception thrown while it handles an event goes to a supplied
 * handler instead of back to the code that raised the event. Exceptions thrown by the handler
 * itself are not caught.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Adaptors
{
    public class EventExceptionHandlerAdapter<TEvent> : IEventSubscriber<TEvent> where TEvent : class, IEvent
    {
        [NotNull]
        private readonly IEventSubscriber<TEvent> eventSubscriber;
        [NotNull]
        private readonly Action<Exception> onEventExceptionHandler;

        public EventExceptionHandlerAdapter([NotNull] IEventSubscriber<TEvent> eventSubscriber, [NotNull] Action<Exception> onEventExceptionHandler)
        {
            if (eventSubscriber == null)
                throw new ArgumentNullException("eventSubscriber");
            if (onEventExceptionHandler == null)
                throw new ArgumentNullException("onEventExceptionHandler");
            this.eventSubscriber = eventSubscriber;
            this.onEventExceptionHandler = onEventExceptionHandler;
        }

        public void OnEvent([NotNull] TEvent anEvent)
        {
            // A null event is rejected before the wrapped subscriber runs, and that exception does
            // not go to the handler.
            if (anEvent == null)
                throw new ArgumentNullException("anEvent");
            try
            {
                eventSubscriber.OnEvent(anEvent);
            }
            catch (Exception e)
            {
                onEventExceptionHandler(e);
            }
        }
    }
}
