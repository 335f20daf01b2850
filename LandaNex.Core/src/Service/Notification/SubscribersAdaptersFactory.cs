/*
 * Maps each subscription option to the adapter that carries it out: a context adapter for
 * ThreadSafe, a weak-reference adapter, a filtering adapter, and an exception-adapter factory
 * bound to the given composer. Each call returns a new object and the factory keeps no state, so
 * one instance can serve any number of subscriptions.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Adaptors;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

#pragma warning disable RECS0130
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification
#pragma warning restore RECS0130
{
    internal class SubscribersAdaptersFactory<TEvent> : ISubscribersAdaptersFactory<TEvent>
        where TEvent : class, IEvent
    {
        [NotNull]
        public IEventSubscriber<TEvent> ThreadSafe([NotNull] IEventSubscriber<TEvent> eventSubscriber, [NotNull] ISynchronizationContext synchronizationContext)
        {
            return new SynchronizedEventNotifyAdapter<TEvent>(eventSubscriber, synchronizationContext);
        }

        [NotNull]
        public IWeakReferenceEventNotifyAdapter<TEvent> WeakReference([NotNull] IEventSubscriber<TEvent> eventSubscriber)
        {
            return new WeakReferenceEventNotifyAdapter<TEvent>(eventSubscriber);
        }

        [NotNull]
        public IOnEventExceptionAdapterFactory<TEvent> OnException([NotNull] ISubscriberAdaptersComposer<TEvent> adaptersComposer)
        {
            // The factory receives the composer so that its ByDefault, ByHandler and Ignore can
            // return it and the fluent chain can continue.
            return new OnEventExceptionAdapterFactory<TEvent>(adaptersComposer);
        }

        [NotNull]
        public IEventSubscriber<TEvent> FilterBy([NotNull] Func<TEvent, bool> predicate, [NotNull] IEventSubscriber<TEvent> eventSubscriber)
        {
            return new FilteringEventNotifyAdapter<TEvent>(predicate, eventSubscriber);
        }
    }
}
