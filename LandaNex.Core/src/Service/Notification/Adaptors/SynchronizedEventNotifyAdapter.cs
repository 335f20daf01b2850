/*
 * Hands each event to a synchronization context instead of calling the wrapped subscriber
 * directly, so the subscriber runs wherever that context's Send runs it.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Adaptors
{
    public class SynchronizedEventNotifyAdapter<TEvent> : IEventSubscriber<TEvent> where TEvent : class, IEvent
    {
        [NotNull]
        private readonly IEventSubscriber<TEvent> sourceSubscriber;
        [NotNull]
	    private readonly ISynchronizationContext synchronizationContext;

        public SynchronizedEventNotifyAdapter([NotNull] IEventSubscriber<TEvent> sourceSubscriber, [NotNull] ISynchronizationContext synchronizationContext)
        {
            if (sourceSubscriber == null)
                throw new System.ArgumentNullException("sourceSubscriber");
            if (synchronizationContext == null)
                throw new System.ArgumentNullException("synchronizationContext");
            this.sourceSubscriber = sourceSubscriber;
            this.synchronizationContext = synchronizationContext;
        }

        public void OnEvent([NotNull] TEvent anEvent)
        {
            if (anEvent == null)
                throw new System.ArgumentNullException("anEvent");
            // The lambda is cast to MethodInvoker to give it a concrete delegate type, and the
            // event it captures reaches the subscriber unchanged.
            synchronizationContext.Send((System.Windows.Forms.MethodInvoker) (() => sourceSubscriber.OnEvent(anEvent)));
        }
    }
}
