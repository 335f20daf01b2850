/*
 * Collects subscription options through a fluent interface and, on Subscribe, wraps the subscriber
 * in adapters and adds the result to the notification bus. Options set through WeakReference,
 * InContext, FilteredBy and OnException are kept in fields and stay set on this instance, so a
 * later Subscribe on the same composer reuses them. The adapters come from the adapters factory,
 * which the one-argument constructor supplies as SubscribersAdaptersFactory.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Adaptors;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;

#pragma warning disable RECS0130
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification
#pragma warning restore RECS0130
{
    public class SubscriberAdaptersComposer<TEvent> : ISubscriberAdaptersComposer<TEvent>
        where TEvent : class, IEvent
    {
        [NotNull]
        private readonly ISubscribersNotifier notificationBus;
        [NotNull]
        private readonly ISubscribersAdaptersFactory<TEvent> adaptersFactory;
        [CanBeNull]
        protected ISynchronizationContext synchronizationContext;
        [CanBeNull]
        private IOnEventExceptionAdapterFactory<TEvent> onEventExceptionAdapterFactory;
        protected bool useWeakReference;
        [CanBeNull]
        protected Func<TEvent, bool> filterPredicate;

        public SubscriberAdaptersComposer([NotNull] ISubscribersNotifier notificationBus, [NotNull] ISubscribersAdaptersFactory<TEvent> adaptersFactory)
        {
            if (notificationBus == null)
                throw new ArgumentNullException("notificationBus");
            if (adaptersFactory == null)
                throw new ArgumentNullException("adaptersFactory");
            this.notificationBus = notificationBus;
            this.adaptersFactory = adaptersFactory;
        }

        public SubscriberAdaptersComposer([NotNull] ISubscribersNotifier notificationBus)
            : this(notificationBus, new SubscribersAdaptersFactory<TEvent>())
        {
        }

        public void Subscribe([NotNull] IEventSubscriber<TEvent> originalEventSubscriber)
        {
            if (originalEventSubscriber == null)
                throw new ArgumentNullException("originalEventSubscriber");
            // The chain is built from the inside out. An event passes first through the exception
            // adapter, then the filter, then the context adapter, then the weak reference, and
            // only then reaches the original subscriber.
            IEventSubscriber<TEvent> chainFinalSubscriber;
            IWeakReferenceEventNotifyAdapter<TEvent> weakReferenceEventNotifyAdapter = null;
            if (useWeakReference)
                chainFinalSubscriber = weakReferenceEventNotifyAdapter = adaptersFactory.WeakReference(originalEventSubscriber);
            else
                chainFinalSubscriber = originalEventSubscriber;
            if (synchronizationContext != null)
                chainFinalSubscriber = adaptersFactory.ThreadSafe(chainFinalSubscriber, synchronizationContext);
            // Because the filter wraps the context adapter, the predicate runs on the thread that
            // raises the event, and rejected events are never handed to the context.
            if (filterPredicate != null)
                chainFinalSubscriber = adaptersFactory.FilterBy(filterPredicate, chainFinalSubscriber);
            // If OnException was never read, a new factory is created here; with
            // SubscribersAdaptersFactory its handler is unset, so the default handler applies.
            var exceptionAdapterFactory = onEventExceptionAdapterFactory ?? adaptersFactory.OnException(this);
            chainFinalSubscriber = exceptionAdapterFactory.GetSubscriber(chainFinalSubscriber);
            // The callback removes the outermost adapter, the same object added to the bus below,
            // because the captured variable already holds its final value.
            if (weakReferenceEventNotifyAdapter != null)
                weakReferenceEventNotifyAdapter.WhenSubscriberIsCollected(() => notificationBus.RemoveSubscriber(chainFinalSubscriber));
            notificationBus.AddSubscriber(chainFinalSubscriber);
        }

        [NotNull]
        public ISubscriberAdaptersComposer<TEvent> WeakReference
        {
            get
            {
                useWeakReference = true;
                return this;
            }
        }

        [NotNull]
        public ISubscriberAdaptersComposer<TEvent> InContext([NotNull] ISynchronizationContext anSynchronizationContext)
        {
            if (anSynchronizationContext == null)
                throw new ArgumentNullException("anSynchronizationContext");
            synchronizationContext = anSynchronizationContext;
            return this;
        }

        [NotNull]
        public IOnEventExceptionAdapterFactory<TEvent> OnException
        {
            // Each read creates a new exception-adapter factory and stores it, replacing any
            // earlier one.
            get { return onEventExceptionAdapterFactory = adaptersFactory.OnException(this); }
        }

        [NotNull]
        public ISubscriberAdaptersComposer<TEvent> FilteredBy([NotNull]Func<TEvent, bool> predicate)
        {
            if (predicate == null)
                throw new ArgumentNullException("predicate");
            filterPredicate = predicate;
            return this;
        }
    }
}
