/*
 * Declares a thread-safe subscribers notifier that also yields, for each event class, a composer
 * of subscriber adapters.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification
{
    [InstanceIsThreadSafe]
    public interface INotificationBus : ISubscribersNotifier
    {
        [NotNull]
        ISubscriberAdaptersComposer<TEvent> ForEvent<TEvent>()
            where TEvent : class, IEvent;
    }
}
