/*
 * Abstract base for events whose whole state is one Guid, exposed as DocumentId.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.Document
{
    [Immutable]
    public abstract class SingleDocumentEvent : Event<Guid>
    {
        protected SingleDocumentEvent(Guid documentId) : base(documentId)
        {
        }

        public Guid DocumentId { get { return State; } }
    }
}
