/*
 * Turns NHibernate post-delete events for IDC entities into DCRemovedEvent objects.
 * NHibernatePostDeleteEventListener creates one instance, and the base Notify sends each non-null
 * result to the subscribers notifier.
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
    internal class DCRemovedEventNotifier : EntityPropertyChangedEventNotifier<DCRemovedEvent, PostDeleteEvent>
    {
        public DCRemovedEventNotifier([NotNull] ISubscribersNotifier subscribersNotifier) : base(subscribersNotifier)
        {
        }

        public override bool CanNotify([NotNull] PostDeleteEvent nHibernateEvent)
        {
            if(nHibernateEvent == null)
                throw new ArgumentNullException("nHibernateEvent");

            return nHibernateEvent.Entity is IDC;
        }

        [CanBeNull]
        public override DCRemovedEvent CreateEvent([NotNull] PostDeleteEvent nHibernateEvent)
        {
            // The argument is dereferenced directly; when this is reached through the base Notify,
            // it has already been checked for null. A non-IDC entity gives null, which the base
            // class does not send.
            var dc = nHibernateEvent.Entity as IDC;
            return dc == null
                       ? null
                       : new DCRemovedEvent(dc);
        }
    }
}
