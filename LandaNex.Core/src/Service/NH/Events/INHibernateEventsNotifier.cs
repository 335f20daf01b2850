/*
 * Declares a thread-safe handler for one NHibernate event type. CanNotify tests whether an event
 * applies, and Notify handles it.
 */
using NHibernate.Event;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    [InstanceIsThreadSafe]
    public interface INHibernateEventsNotifier<TEvent>
        where TEvent : AbstractEvent
    {
        bool CanNotify([NotNull] TEvent postUpdateEvent);
        void Notify([NotNull] TEvent postUpdateEvent);
    }
}
