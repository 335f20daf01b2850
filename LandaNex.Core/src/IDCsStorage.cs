/*
 * Declares the store of view descriptors for document circulations. It subscribes to the
 * notifier's created, updated, removed, read-state and archive-state events, and it exposes its
 * own events carrying lists of IDCViewDescriptor for additions, changes, removals and full
 * rebuilds. Rebuild takes a whole set, while AddOrUpdate takes a flag for whether events are
 * raised.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    /// <summary>
    ///     Компонент пользовательского интефейса для хранения и синхронизации информации для представлений ДО
    /// </summary>
    public interface IDCsStorage : IEventSubscriber<DCCreatedEvent>, IEventSubscriber<DCUpdatedEvent>, IEventSubscriber<DCRemovedEvent>, IEventSubscriber<DCsIsReadUpdatedEvent>, IEventSubscriber<DCsIsArchivedUpdatedEvent>
    {
        event Action<IList<IDCViewDescriptor>> DCsAdded;
        /// <summary>
        /// This is the only event that carries a DCChangeInfo alongside the list of descriptors.
        /// </summary>
        event Action<IList<IDCViewDescriptor>, DCChangeInfo> DCsChanged;
        event Action<IList<IDCViewDescriptor>> DCsRemoved;
        event Action<IList<IDCViewDescriptor>> DCsRebuilded;

        [NotNull]
        IList<IDCViewDescriptor> GetAll();

        [CanBeNull]
        IDCViewDescriptor Find(Guid dcId);

        void Rebuild(IEnumerable<IDCViewDescriptor> dcs);

        void AddOrUpdate(IEnumerable<IDCViewDescriptor> updatedDCs, bool raiseEvents);
    }
}
