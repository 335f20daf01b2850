/*
 * Turns each NHibernate post-insert of a DocumentContentInfo entity into a
 * DocumentContentSavedEvent for the subscribers notifier. The base Notify calls CanNotify first,
 * then CreateEvent, and sends the result only when it is not null.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.Document;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using LandaNex.Common.Tools.Attributes;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using JetBrains.Annotations;
using NHibernate.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    /// <summary>
    /// Announces each inserted DocumentContentInfo record by its id only, not by its content.
    /// </summary>
    [InstanceIsThreadSafe]
    internal class DocumentContentSavedEventNotifier : EntityPropertyChangedPostInsertEventNotifier<DocumentContentSavedEvent>
    {
        internal DocumentContentSavedEventNotifier([NotNull] ISubscribersNotifier subscribersNotifier) : base(subscribersNotifier)
        {
        }

        public override bool CanNotify([NotNull] PostInsertEvent postInsertEvent)
        {
            // The base Notify already rejects a null event before calling here, so this check
            // matters only for direct callers.
            if(postInsertEvent == null)
                throw new ArgumentNullException("postInsertEvent");

            // The is test also accepts any subclass of DocumentContentInfo.
            return postInsertEvent.Entity is DocumentContentInfo;
        }

        [CanBeNull]
        public override DocumentContentSavedEvent CreateEvent([NotNull] PostInsertEvent postInsertEvent)
        {
            if(postInsertEvent == null)
                throw new ArgumentNullException("postInsertEvent");

            // Guards direct calls that bypass CanNotify; any other entity type gives null.
            var documentContentInfo = postInsertEvent.Entity as DocumentContentInfo;
            // An inserted IDC entity, for example, yields null here, so nothing is sent for it.
            return documentContentInfo == null
                       ? null
                       : new DocumentContentSavedEvent(documentContentInfo.Id);
        }
    }
}
