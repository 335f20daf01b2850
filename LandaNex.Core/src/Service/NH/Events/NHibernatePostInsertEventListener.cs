/*
 * Receives NHibernate post-insert callbacks and passes each event to the base listener. The
 * listener offers it first to the DC-creation notifier and then to the document-content notifier,
 * and each sends an event to the notification bus only for its own entity type. Both notifiers
 * share the one bus passed in.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using LandaNex.Common.Tools.Attributes;
using JetBrains.Annotations;
using NHibernate.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    /// <summary>
    /// Insert listener; DC creation is checked before document content saves, and each notifier
    /// filters its own entity type.
    /// </summary>
    [InstanceIsThreadSafe]
    internal class NHibernatePostInsertEventListener : NHibernateEventListener<PostInsertEvent>, IPostInsertEventListener
    {
        /// <summary>
        /// The bus is handed to each notifier as its subscribers notifier, so a null bus makes the
        /// notifier base constructor throw ArgumentNullException.
        /// </summary>
        public NHibernatePostInsertEventListener([NotNull] INotificationBus notificationBus) : base(new INHibernateEventsNotifier<PostInsertEvent>[]
                                                                                                        {
                                                                                                            new DCCreatedEventNotifier(notificationBus),
                                                                                                            new DocumentContentSavedEventNotifier(notificationBus) 
                                                                                                        })
        {
        }

        public void OnPostInsert([CanBeNull] PostInsertEvent postInsertEvent)
        {
            OnEvent(postInsertEvent);
        }

        // NHibernate 5 also calls the async form; it does the same work.
        public System.Threading.Tasks.Task OnPostInsertAsync([CanBeNull] PostInsertEvent postInsertEvent, System.Threading.CancellationToken cancellationToken)
        {
            // The work runs synchronously before the task is returned, and the cancellation token
            // is never consulted.
            OnPostInsert(postInsertEvent);
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
