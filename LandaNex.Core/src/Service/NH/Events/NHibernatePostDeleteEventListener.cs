/*
 * Connects NHibernate's post-delete hook to the notifier pipeline. The constructor wires a
 * DCRemovedEventNotifier and a DocumentRemovedEventNotifier to the given bus, and OnEvent offers
 * each delete event to both.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using LandaNex.Common.Tools.Attributes;
using JetBrains.Annotations;
using NHibernate.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    [InstanceIsThreadSafe]
    internal class NHibernatePostDeleteEventListener : NHibernateEventListener<PostDeleteEvent>, IPostDeleteEventListener
    {
        public NHibernatePostDeleteEventListener([NotNull] INotificationBus notificationBus)
            : base(new INHibernateEventsNotifier<PostDeleteEvent>[]{new DCRemovedEventNotifier(notificationBus), new DocumentRemovedEventNotifier(notificationBus)})
        {
        }

        public void OnPostDelete([CanBeNull] PostDeleteEvent postDeleteEvent)
        {
            OnEvent(postDeleteEvent);
        }

        // NHibernate 5 also calls the async form; it does the same work.
        public System.Threading.Tasks.Task OnPostDeleteAsync([CanBeNull] PostDeleteEvent postDeleteEvent, System.Threading.CancellationToken cancellationToken)
        {
            // The work runs synchronously on the caller's thread; the cancellation token is not
            // consulted, and a completed task is returned.
            OnPostDelete(postDeleteEvent);
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
