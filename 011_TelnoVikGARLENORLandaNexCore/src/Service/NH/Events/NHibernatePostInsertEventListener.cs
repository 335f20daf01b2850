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
    }
}
