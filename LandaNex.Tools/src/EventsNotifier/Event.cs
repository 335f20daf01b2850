/*
 * Abstract base for immutable events: it holds a non-null state object fixed at construction, and
 * it sends events to the Model queue unless a subclass overrides QueueType.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.Queue;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier
{
    [Immutable]
    public abstract class Event<T> : IEvent<T>
    {
        protected Event([NotNull] T state)
        {
            State = state;
        }
        
        [NotNull]
        public T State { get; private set; }

        [NotNull]
        public virtual QueueType QueueType
        {
            get { return QueueType.Model; }
        }
    }
}
