/*
 * Specializes the shared notifier pipeline for NHibernate post-insert events and gives subclasses
 * a helper that reads one mapped property from the inserted row state.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using LandaNex.Common.Tools.Attributes;
using JetBrains.Annotations;
using NHibernate.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    /// <summary>
    /// Insert notifiers read values from the freshly inserted state only, since an insert has no
    /// old state.
    /// </summary>
    [InstanceIsThreadSafe]
    internal abstract class EntityPropertyChangedPostInsertEventNotifier<TEvent> : EntityPropertyChangedEventNotifier<TEvent, PostInsertEvent>
        where TEvent : class, IEvent
    {
        protected EntityPropertyChangedPostInsertEventNotifier([NotNull] ISubscribersNotifier subscribersNotifier) : base(subscribersNotifier)
        {
        }

        [CanBeNull]
        protected LandaNexTuple<T> GetPropertyValue<T>([NotNull] PostInsertEvent postInsertEvent, [NotNull] string propName)
        {
            // Resolves the property index through the persister's entity metamodel and reads that
            // slot of State; a null State or an unknown name gives null, while a null name throws
            // ArgumentNullException.
            return GetPropertyValue<T>(postInsertEvent.State, postInsertEvent.Persister.EntityMetamodel, propName);
        }
    }
}
