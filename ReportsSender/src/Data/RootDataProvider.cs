using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors;

namespace TelnoVik.GARLENOR.ReportsSender.Data
{
    /// <summary>
    /// The docflows of the main window. A docflow a job has changed, and those the core's storage
    /// announces (created, updated, archived or removed), are handed on to the views; the calls may
    /// come from any thread.
    /// </summary>
    public class RootDataProvider : IDCDataProvider
    {
        public RootDataProvider([NotNull] IDCsStorage dcsStorage)
        {
            dcsStorage.DCsAdded += descriptors => DCsChanged?.Invoke(descriptors, DCChangeInfo.All);
            dcsStorage.DCsChanged += (descriptors, changeInfo) => DCsChanged?.Invoke(descriptors, changeInfo);
            dcsStorage.DCsRemoved += descriptors => DCsRemoved?.Invoke(descriptors);
        }

        public event Action<IList<IDCViewDescriptor>, DCChangeInfo> DCsChanged;
        public event Action<IList<IDCViewDescriptor>> Rebuilded;
        public event Action<IList<IDCViewDescriptor>> DCsRemoved;

        public void AddOrUpdate([NotNull] IDC dc)
        {
            var descriptor = DCViewDescriptorFactory.Create(dc);
            DCsChanged?.Invoke(new[] {descriptor}, DCChangeInfo.All);
        }
    }
}
