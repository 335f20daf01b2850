/*
 * Reports a change of the SendTime property of an updated IDC entity as a
 * DCSendDateTimeUpdatedEvent, except for entities implementing IMNSReportDC. A function passed at
 * construction reads the old and new SendTime from the PostUpdateEvent. The public constructor
 * builds that function from the base helper GetPropertyValues, while the internal one lets another
 * reader be supplied. An event is built only when the reader returns a pair and its two values
 * differ.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using LandaNex.Common.Tools.Attributes;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using NHibernate.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    [InstanceIsThreadSafe]
    internal class DCSendDateTimeChangedEventNotifier : EntityPropertyChangedPostUpdateEventNotifier<DCSendDateTimeUpdatedEvent>
    {
        public DCSendDateTimeChangedEventNotifier([NotNull] INotificationBus notificationBus)
            : this(notificationBus, postUpdateEvent => GetPropertyValues<DateTime?>(postUpdateEvent, "SendTime"))
        {
        }

        internal DCSendDateTimeChangedEventNotifier([NotNull] ISubscribersNotifier subscribersNotifier, [NotNull] Func<PostUpdateEvent, LandaNexTuple<DateTime?, DateTime?>> getPropertyValue)
            : base(subscribersNotifier)
        {
            if(getPropertyValue == null)
                throw new ArgumentNullException("getPropertyValue");

            this.getPropertyValue = getPropertyValue;
        }

        public override bool CanNotify([NotNull] PostUpdateEvent postUpdateEvent)
        {
            // Entities implementing IMNSReportDC are excluded even when they also implement IDC.
            return postUpdateEvent.Entity is IDC && !(postUpdateEvent.Entity is IMNSReportDC);
        }

        [CanBeNull]
        public override DCSendDateTimeUpdatedEvent CreateEvent([NotNull] PostUpdateEvent postUpdateEvent)
        {
            var entityPropertyChanged = getPropertyValue(postUpdateEvent);
            // Without a value pair there is nothing to compare, so no event is sent.
            if (entityPropertyChanged == null) 
                return null;
            var oldValue = entityPropertyChanged.Item1;
            var newValue = entityPropertyChanged.Item2;
            // Nullable equality treats two nulls as equal and null against a value as different.
            // Clearing a send time from a value to null therefore still raises an event carrying
            // null. The entity id is passed as text.
            return newValue.Equals(oldValue)
                       ? null
                       : new DCSendDateTimeUpdatedEvent(postUpdateEvent.Id.ToString(), newValue);
        }

        private readonly Func<PostUpdateEvent, LandaNexTuple<DateTime?, DateTime?>> getPropertyValue;
    }
}
