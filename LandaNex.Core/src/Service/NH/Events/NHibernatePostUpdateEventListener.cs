/*
 * Connects NHibernate's post-update hook to three notifiers that share one bus: SendTime, IsRead
 * and IsArchived changes of IDC entities. OnEvent offers each update event to all three, in that
 * order.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using LandaNex.Common.Tools.Attributes;
using JetBrains.Annotations;
using NHibernate.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
	[InstanceIsThreadSafe]
	internal class NHibernatePostUpdateEventListener : NHibernateEventListener<PostUpdateEvent>, IPostUpdateEventListener
	{
		public NHibernatePostUpdateEventListener([NotNull] INotificationBus notificationBus) : base(new INHibernateEventsNotifier<PostUpdateEvent>[]
		{
			new DCSendDateTimeChangedEventNotifier(notificationBus), new DCsIsReadUpdatedEventNotifier(notificationBus),
			new DCsIsArchivedUpdatedEventNotifier(notificationBus)
		})
		{
		}

		public void OnPostUpdate([NotNull] PostUpdateEvent postUpdateEvent)
		{
			OnEvent(postUpdateEvent);
		}

		// NHibernate 5 also calls the async form; it does the same work.
		public System.Threading.Tasks.Task OnPostUpdateAsync([CanBeNull] PostUpdateEvent postUpdateEvent, System.Threading.CancellationToken cancellationToken)
		{
			// Runs synchronously and does not consult the cancellation token.
			OnPostUpdate(postUpdateEvent);
			return System.Threading.Tasks.Task.CompletedTask;
		}
	}
}
