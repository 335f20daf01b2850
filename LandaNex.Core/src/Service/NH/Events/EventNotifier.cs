/*
 * Holds one already-built event and publishes it when Notify is called. The INotificationBus is
 * supplied per call rather than stored, so the caller chooses which bus receives the event.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Transactions;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    internal class EventNotifier<TEvent> : IEventNotifier where TEvent : class, IEvent
    {
        public EventNotifier([NotNull] TEvent anEvent)
        {
            if (anEvent == null)
                throw new ArgumentNullException("anEvent");

            this.anEvent = anEvent;
        }

        public void Notify([NotNull] LandaNex.Core.Service.Notification.INotificationBus notificationBus)
        {
            if (notificationBus == null)
                throw new ArgumentNullException("notificationBus");

            notificationBus.Notify(anEvent);
        }

        [NotNull]
        private readonly TEvent anEvent;
    }
}
