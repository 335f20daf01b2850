/*
 * Keeps an in-memory map of DC view descriptors keyed by DC id and keeps it in step with events
 * from the notification bus. The constructor subscribes the instance to create, update, remove,
 * read-state and archive events. Each event handler updates the map and then raises one of the
 * four public events so views can follow. Rebuild replaces the whole contents and raises only
 * DCsRebuilded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class DCsStorage
        : IDCsStorage
            , TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<DCCreatedEvent>
            , TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<DCUpdatedEvent>
            , TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<DCRemovedEvent>
            , TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<DCsIsReadUpdatedEvent>
            , TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<DCsIsArchivedUpdatedEvent>
    {
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action<IList<TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor>> DCsAdded = arg => { };
        public event Action<IList<TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor>, TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.DCChangeInfo> DCsChanged = (descriptors, dcChangeInfo) => { };
        public event Action<IList<TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor>> DCsRemoved = arg => { };
        public event Action<IList<TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor>> DCsRebuilded = arg => { };

        [NotNull]
        private readonly TelnoVik.GARLENOR.LandaNex.Tools.Caching.ThreadSafeKeyValueMap<Guid, TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor> dcs = new TelnoVik.GARLENOR.LandaNex.Tools.Caching.ThreadSafeKeyValueMap<Guid, TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor>();

        public DCsStorage(TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.INotificationBus notificationBus)
        {
            // Subscribes right away, so events from the bus can arrive before Rebuild has filled
            // the map.
            InitDCsStorage(this, notificationBus);
        }

        public IList<TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor> GetAll()
        {
            // Returns a copy, so callers can enumerate it while events change the map.
            return new List<TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor>(dcs.Values);
        }

        public TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor Find(Guid dcId)
        {
            TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor dcViewDescriptor;
            if (!dcs.TryGetValue(dcId, out dcViewDescriptor))
            {
                return null;
            }
            return dcViewDescriptor;
        }

        /// <summary>
        /// Clears and refills without per-item events, then raises one DCsRebuilded with the live
        /// Values of the map.
        /// </summary>
        public void Rebuild(IEnumerable<TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor> dcsNew)
        {
            dcs.Clear();
            AddOrUpdate(dcsNew, false);
            DCsRebuilded(dcs.Values);
        }

        void TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<DCCreatedEvent>.OnEvent(DCCreatedEvent anEvent)
        {
            AddOrUpdate(TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.DCViewDescriptorFactory.Create(anEvent.DC));
        }

        void TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<DCUpdatedEvent>.OnEvent(DCUpdatedEvent anEvent)
        {
            AddOrUpdate(TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.DCViewDescriptorFactory.Create(anEvent.DC));
        }

        void TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<DCRemovedEvent>.OnEvent(DCRemovedEvent anEvent)
        {
            // A descriptor is built from the removed DC to get its Id and to hand listeners a full
            // descriptor; DCsRemoved is raised even if the id was not cached.
            var removedDCDescriptor = TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.DCViewDescriptorFactory.Create(anEvent.DC);
            dcs.Remove(removedDCDescriptor.Id);
            DCsRemoved(new[] { removedDCDescriptor });
        }
        void TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<DCsIsReadUpdatedEvent>.OnEvent(DCsIsReadUpdatedEvent anEvent)
        {
            var roUpdatedEventDescriptors = anEvent.EventDCDescriptors;
            var updatedDCDescriptors = new List<TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor>();
            foreach (var eventDC in roUpdatedEventDescriptors)
            {
                // Changes IsRead on the cached descriptor in place, and ids the map does not hold
                // are skipped. DCsChanged with ReadUpdated is raised even when the list ends up
                // empty.
                var dc = this[eventDC.DCId];
                if (dc == null) continue;
                dc.IsRead = eventDC.IsRead;
                updatedDCDescriptors.Add(dc);
            }
            DCsChanged(updatedDCDescriptors, Service.Notification.DCChangeInfo.ReadUpdated);
        }
        void TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<DCsIsArchivedUpdatedEvent>.OnEvent(DCsIsArchivedUpdatedEvent anEvent)
        {
            // Only DCs being archived are dropped from the map; descriptors with IsArchived false
            // are ignored here. Missing ids come back as null from the indexer before NotNulls.
            var removedDCDescriptors = anEvent
                .EventDCDescriptors
                .Where(anEventDescriptor => anEventDescriptor.IsArchived)
                .Select(anEventDescriptor => this[anEventDescriptor.DCId])
                .NotNulls().ToList();
            removedDCDescriptors.ForEach(descriptor => dcs.Remove(descriptor.Id));
            DCsRemoved(removedDCDescriptors);
        }

        /// <summary>
        /// Sorts each input descriptor by whether its id was already in the map, then writes it.
        /// Example: with A cached and B new, changed is [A] and added is [B]. If an uncached id
        /// appears twice, the first goes to added and the second to changed, because the first
        /// write already stored it. DCsChanged with All is raised before DCsAdded, and empty lists
        /// raise nothing.
        /// </summary>
        public void AddOrUpdate(IEnumerable<TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor> updatedDCs, bool raiseEvents)
        {
            // A null sequence is a no-op, with no events.
            if (updatedDCs == null)
                return;

            var changedDCDescriptors = new List<TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor>();
            var addedDCDescriptors = new List<TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor>();

            foreach (var dc in updatedDCs)
            {
                if (dcs.Contains(dc.Id))
                {
                    changedDCDescriptors.Add(dc);
                }
                else
                {
                    addedDCDescriptors.Add(dc);
                }
                dcs.AddOrUpdate(dc.Id, dc);
            }
            // Rebuild passes false so that only its single DCsRebuilded is raised.
            if (!raiseEvents)
                return;
            if (changedDCDescriptors.Count > 0)
            {
                DCsChanged(changedDCDescriptors, TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.DCChangeInfo.All);
            }
            if (addedDCDescriptors.Count > 0)
            {
                DCsAdded(addedDCDescriptors);
            }
        }

        /// <summary>
        /// Static and taking the interface, so the constructor can register the instance for all
        /// five event types through the bus's WeakReference subscription.
        /// </summary>
        private static void InitDCsStorage(IDCsStorage dcsStorage, TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.INotificationBus notificationBus)
        {
            notificationBus.ForEvent<DCCreatedEvent>().WeakReference.Subscribe(dcsStorage);
            notificationBus.ForEvent<DCUpdatedEvent>().WeakReference.Subscribe(dcsStorage);
            notificationBus.ForEvent<DCRemovedEvent>().WeakReference.Subscribe(dcsStorage);
            notificationBus.ForEvent<DCsIsReadUpdatedEvent>().WeakReference.Subscribe(dcsStorage);
            notificationBus.ForEvent<DCsIsArchivedUpdatedEvent>().WeakReference.Subscribe(dcsStorage);
        }

        private void AddOrUpdate(TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor dc)
        {
            // Single-descriptor path for the created and updated handlers; it always raises
            // events.
            AddOrUpdate(new[] { dc }, true);
        }

        [CanBeNull]
        private TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor this[Guid id]
        {
            get
            {
                TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.IDCViewDescriptor result;
                dcs.TryGetValue(id, out result);
                return result;
            }
        }
    }
}
