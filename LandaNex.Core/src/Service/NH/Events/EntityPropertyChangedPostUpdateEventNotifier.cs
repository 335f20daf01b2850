/*
 * Specializes the notifier pipeline for NHibernate post-update events. Its helpers resolve a
 * property's index through the persister's entity metamodel and read it from State, from OldState,
 * or from both. The send-time and flag notifiers call GetPropertyValues in CreateEvent to compare
 * old and new values.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using LandaNex.Common.Tools.Attributes;
using JetBrains.Annotations;
using NHibernate.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    /// <summary>
    /// Update notifiers can read either the new state alone or the old and new pair.
    /// </summary>
    [InstanceIsThreadSafe]
    internal abstract class EntityPropertyChangedPostUpdateEventNotifier<TEvent> : EntityPropertyChangedEventNotifier<TEvent, PostUpdateEvent>
        where TEvent : class, IEvent
    {
        protected EntityPropertyChangedPostUpdateEventNotifier([NotNull] ISubscribersNotifier subscribersNotifier)
            : base(subscribersNotifier)
        {
        }

        /// <summary>
        /// Returns only the new value, unwrapped; a missing property gives default(T), so for bool
        /// a stored false and an unmapped property both come back as false.
        /// </summary>
        [CanBeNull]
        protected static T GetPropertyValue<T>([NotNull] PostUpdateEvent postUpdateEvent, [NotNull] string propName)
        {
            var entityPropertyChanged = GetPropertyValue<T>(postUpdateEvent.State,
                                                            postUpdateEvent.Persister.EntityMetamodel, propName);
            return entityPropertyChanged == null
                       ? default(T)
                       : entityPropertyChanged.Item1;
        }

        /// <summary>
        /// The pair is returned only when both OldState and State hold the property; if either
        /// lookup gives null the result is null, and the shown callers then raise no event.
        /// </summary>
        [CanBeNull]
        protected static LandaNexTuple<T, T> GetPropertyValues<T>([NotNull] PostUpdateEvent postUpdateEvent, [NotNull] string propName)
        {
            var entityPropertyOldValue = GetPropertyValue<T>(postUpdateEvent.OldState,
                postUpdateEvent.Persister.EntityMetamodel, propName);
            if (entityPropertyOldValue != null)
            {
                var entityPropertyNewValue = GetPropertyValue<T>(postUpdateEvent.State,
                    postUpdateEvent.Persister.EntityMetamodel, propName);
                if (entityPropertyNewValue != null)
                    return new LandaNexTuple<T, T>(entityPropertyOldValue.Item1, entityPropertyNewValue.Item1);
            }
            return null;
        }
    }
}
