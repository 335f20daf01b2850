/*
 * Document event whose DocumentId property holds the document content id given to the constructor.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.Document
{
    [Immutable]
    public class DocumentContentSavedEvent : SingleDocumentEvent
    {
        public DocumentContentSavedEvent(Guid documentContentId) : base(documentContentId)
        {
        }
    }
}
