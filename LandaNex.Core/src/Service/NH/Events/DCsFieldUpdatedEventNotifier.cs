/*
 * Generic base for notifiers that report a change of one property of an updated IDC entity as an
 * event holding EventDCDescriptor items. The property reader returns the old and new values; the
 * first constructor builds it from a property name. CreateEvent converts the entity id to a Guid
 * and maps the entity's runtime type to a DCType. It then compares the values and, when they
 * differ, passes the new one to the abstract overload that subclasses implement. A null at any
 * step means no event.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using LandaNex.Common.Tools.Attributes;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using NHibernate.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    [InstanceIsThreadSafe]
    internal abstract class DCsFieldUpdatedEventNotifier<TValue> : EntityPropertyChangedPostUpdateEventNotifier<Event<IEnumerable<EventDCDescriptor>>>
    {
        /// <summary>
        /// Builds the reader from the base helper GetPropertyValues; the lambda captures the
        /// property name.
        /// </summary>
        protected DCsFieldUpdatedEventNotifier([NotNull] ISubscribersNotifier notificationBus, string propertyName)
            : this(notificationBus, postUpdateEvent => GetPropertyValues<TValue>(postUpdateEvent, propertyName))
        {
        }

        protected DCsFieldUpdatedEventNotifier([NotNull] ISubscribersNotifier subscribersNotifier, [NotNull] Func<PostUpdateEvent, LandaNexTuple<TValue, TValue>> getPropertyValue)
            : base(subscribersNotifier)
        {
            if(getPropertyValue == null)
                throw new ArgumentNullException("getPropertyValue");

            this.getPropertyValue = getPropertyValue;
        }

        public override bool CanNotify([NotNull] PostUpdateEvent postUpdateEvent)
        {
            return postUpdateEvent.Entity is IDC;
        }

        [CanBeNull]
        public override Event<IEnumerable<EventDCDescriptor>> CreateEvent([NotNull] PostUpdateEvent postUpdateEvent)
        {
            var entityPropertyChanged = getPropertyValue(postUpdateEvent);
            if (entityPropertyChanged == null)
                return null;
            var dcId = postUpdateEvent.Id.ToString().ToGuid();
            // FindDCType works on the concrete entity class; a class with no DCType gives null,
            // and no event is raised.
            var dcType = DCTypeConverter.FindDCType(postUpdateEvent.Entity.GetType());
            if (dcType == null)
                return null;
            var oldValue = entityPropertyChanged.Item1;
            var newValue = entityPropertyChanged.Item2;
            // The comparison uses the value's own Equals; for bool, true against false differs,
            // and only the new value is passed on.
            return oldValue.Equals(newValue)
                       ? null
                       : CreateEvent(dcId, dcType.Value, newValue, postUpdateEvent);
        }

        protected abstract Event<IEnumerable<EventDCDescriptor>> CreateEvent(Guid dcId, DCType dcType, TValue value, PostUpdateEvent postUpdateEvent);

        [NotNull]
        private readonly Func<PostUpdateEvent, LandaNexTuple<TValue, TValue>> getPropertyValue;
    }
}
