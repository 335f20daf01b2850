/*
 * Sends its notification through a given non-null INotificationBus.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public interface IEventNotifier
    {
        void Notify([NotNull] INotificationBus notificationBus);
    }
}
