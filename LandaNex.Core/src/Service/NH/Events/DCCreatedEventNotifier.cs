/*
 * Turns NHibernate post-insert events for IDC entities into DCCreatedEvent objects for
 * subscribers. The base class decides when to call CanNotify and CreateEvent, and hands any
 * non-null result to the ISubscribersNotifier given to the constructor.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using LandaNex.Common.Tools.Attributes;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using JetBrains.Annotations;
using NHibernate.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    [InstanceIsThreadSafe]
    internal class DCCreatedEventNotifier : EntityPropertyChangedPostInsertEventNotifier<DCCreatedEvent>
    {
        internal DCCreatedEventNotifier([NotNull] ISubscribersNotifier subscribersNotifier) : base(subscribersNotifier)
        {
        }

        public override bool CanNotify([NotNull] PostInsertEvent postInsertEvent)
        {
            if(postInsertEvent == null)
                throw new ArgumentNullException("postInsertEvent");

            // Matches any entity that implements IDC; other inserted entities produce no event.
            return postInsertEvent.Entity is IDC;
        }

        [CanBeNull]
        public override DCCreatedEvent CreateEvent([NotNull] PostInsertEvent postInsertEvent)
        {
            if(postInsertEvent == null)
                throw new ArgumentNullException("postInsertEvent");

            // The as-cast repeats the CanNotify test, so a call for a non-IDC entity returns null
            // instead of throwing.
            var dc = postInsertEvent.Entity as IDC;
            return dc == null
                       ? null
                       : new DCCreatedEvent(dc);
        }
    }
}
