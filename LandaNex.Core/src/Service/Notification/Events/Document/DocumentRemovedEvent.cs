/*
 * Document event whose state is the id of a document, read through DocumentId.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.Document
{
    [Immutable]
    public class DocumentRemovedEvent : SingleDocumentEvent
    {
        public DocumentRemovedEvent(Guid documentId) : base(documentId)
        {
        }
    }
}
