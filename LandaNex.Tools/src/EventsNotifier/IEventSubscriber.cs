/*
 * Typed subscriber; contravariance in TEvent lets a handler for a base event type also take
 * derived events.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier
{
	public interface IEventSubscriber<in TEvent> : IEventSubscriber where TEvent : class, IEvent
	{
		void OnEvent([NotNull] TEvent anEvent);
	}
}
