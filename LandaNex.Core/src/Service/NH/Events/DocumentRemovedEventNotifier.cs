/*
 * Turns NHibernate post-delete events for document entities into DocumentRemovedEvent
 * notifications that carry the deleted document's Id. CanNotify decides whether an event applies
 * by checking that the deleted entity is an IDocument, and CreateEvent builds the notification;
 * the subscribers notifier is passed to the base class.
 */
using System;
using JetBrains.Annotations;
using NHibernate.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.Document;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    [InstanceIsThreadSafe]
    internal class DocumentRemovedEventNotifier : EntityPropertyChangedEventNotifier<DocumentRemovedEvent, PostDeleteEvent>
    {
        public DocumentRemovedEventNotifier([NotNull] ISubscribersNotifier subscribersNotifier)
            : base(subscribersNotifier)
        {
        }

        public override bool CanNotify(PostDeleteEvent postDeleteEvent)
        {
            if(postDeleteEvent == null)
                throw new ArgumentNullException("postDeleteEvent");
            return postDeleteEvent.Entity is IDocument;
        }

        public override DocumentRemovedEvent CreateEvent(PostDeleteEvent postDeleteEvent)
        {
            // A non-document entity yields null rather than an exception, so a CanNotify check
            // first guarantees a non-null event.
            var document = postDeleteEvent.Entity as IDocument;
            if(document != null)
                return new DocumentRemovedEvent(document.Id);
            return null;
        }
    }
}
