/*
 * Registry that adds and removes typed subscribers, notifies them of events and counts them; the
 * InstanceIsThreadSafe mark states that one instance may be shared across threads.
 */
using JetBrains.Annotations;

using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier
{
	[InstanceIsThreadSafe]
	public interface ISubscribersNotifier
	{
		void AddSubscriber<T>([NotNull] IEventSubscriber<T> eventSubscriber) where T : class, IEvent;

		void RemoveSubscriber<T>([NotNull] IEventSubscriber<T> eventSubscriber) where T : class, IEvent;

		void Notify<T>([NotNull] T anEvent) where T : class, IEvent;

		int SubscribersCount { get; }
	}
}
