/*
 * Base for notifiers that turn one kind of NHibernate event into an application event. Notify is
 * the entry point: it asks the subclass's CanNotify whether the entity is relevant, then asks
 * CreateEvent for the event. A non-null result goes to the ISubscribersNotifier held from
 * construction. The static GetPropertyValue helpers pull one property's value out of an entity
 * state array by index and return null when it cannot be found.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using LandaNex.Common.Tools.Attributes;
using JetBrains.Annotations;
using NHibernate.Event;
using NHibernate.Tuple.Entity;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    [InstanceIsThreadSafe]
    internal abstract class EntityPropertyChangedEventNotifier<TEvent, TNHibernateEvent> : INHibernateEventsNotifier<TNHibernateEvent>
        where TEvent : class, IEvent
        where TNHibernateEvent : AbstractEvent
    {
        protected EntityPropertyChangedEventNotifier([NotNull] ISubscribersNotifier subscribersNotifier)
        {
            if (subscribersNotifier == null)
                throw new System.ArgumentNullException("subscribersNotifier");
            this.subscribersNotifier = subscribersNotifier;
        }

        public abstract bool CanNotify([NotNull] TNHibernateEvent nHibernateEvent);
        [CanBeNull]
        public abstract TEvent CreateEvent([NotNull] TNHibernateEvent nHibernateEvent);

        public void Notify([NotNull] TNHibernateEvent nHibernateEvent)
        {
            if(nHibernateEvent == null)
                throw new System.ArgumentNullException("nHibernateEvent");

            // CanNotify is checked here as well, so calling Notify directly for an unrelated event
            // does nothing.
            if (!CanNotify(nHibernateEvent))
                return;
            var eventToNotify = CreateEvent(nHibernateEvent);
            if (eventToNotify != null)
                subscribersNotifier.Notify(eventToNotify);
        }

        [CanBeNull]
        protected static LandaNexTuple<T> GetPropertyValue<T>([NotNull] object[] entityState, [NotNull] EntityMetamodel entityMetamodel, [NotNull] string propName)
        {
            if (entityMetamodel == null)
                throw new System.ArgumentNullException("entityMetamodel");
            if (propName == null)
                throw new System.ArgumentNullException("propName");

            // The index lookup is wrapped in a delegate, so GetPropertyIndexOrNull runs only when
            // entityState is not null.
            return GetPropertyValue<T>(
                entityState,
                () => entityMetamodel.GetPropertyIndexOrNull(propName));
        }

        [CanBeNull]
        protected static LandaNexTuple<T> GetPropertyValue<T>(object[] entityState, [NotNull] System.Func<int?> getPropertyIndex)
        {
            if (entityState == null)
                return null;
            if (getPropertyIndex == null)
                throw new System.ArgumentNullException("getPropertyIndex");

            var propIdx = getPropertyIndex();
            // The index must be non-null and within bounds. For a state of length 3, index 2 is
            // read, while index 3 or -1 gives null. The stored object is cast to T, so a value of
            // another type throws InvalidCastException.
            return propIdx != null && propIdx >= 0 && propIdx < entityState.Length
                       ? new LandaNexTuple<T>((T)entityState[propIdx.Value])
                       : null;
        }

        [NotNull]
        private readonly ISubscribersNotifier subscribersNotifier;
    }
}
