using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors;

namespace TelnoVik.GARLENOR.ReportsSender.Data
{
    /// <summary>
    /// The docflows of the main window. A docflow a job has changed is announced to the views as
    /// wholly changed; the call may come from any thread.
    /// </summary>
    public class RootDataProvider : IDCDataProvider
    {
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
