/*
 * Removes document content whenever a document-removed event arrives. Subscribe has to be called
 * once to start receiving events. It registers this object through a weak reference, so the bus
 * does not keep the object alive and something else must hold it. Each event opens a session
 * container, gets IDocumentContentManager from it, removes the content by the event's document id,
 * and disposes the container.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.Document;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Files
{
    public class DocumentContentFileRemover : IDocumentContentFileRemover, IEventSubscriber<DocumentRemovedEvent>
    {
        public DocumentContentFileRemover([NotNull] INotificationBus notificationBus,
                                          [NotNull] ISessionContainerFactory sessionContainerFactory)
        {
            this.notificationBus = notificationBus;
            this.sessionContainerFactory = sessionContainerFactory;
        }

        public void Subscribe()
        {
            notificationBus.ForEvent<DocumentRemovedEvent>().WeakReference.Subscribe(this);
        }

        public void OnEvent(DocumentRemovedEvent documentRemovedEvent)
        {
            using(var sessionContainer = sessionContainerFactory.GetSessionCommitedContainer(false))
            {
                var documentContentManager = sessionContainer.Get<IDocumentContentManager>();
                documentContentManager.Remove(documentRemovedEvent.DocumentId);
            }
        }

        private readonly INotificationBus notificationBus;
        private readonly ISessionContainerFactory sessionContainerFactory;
    }
}
