using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors;

namespace TelnoVik.GARLENOR.ReportsSender.Data
{
    /// <summary>
    /// A source of the docflows a view shows, telling it about changed, removed or rebuilt ones.
    /// </summary>
    public interface IDCDataProvider
    {
        event Action<IList<IDCViewDescriptor>, DCChangeInfo> DCsChanged;

        event Action<IList<IDCViewDescriptor>> Rebuilded;

        event Action<IList<IDCViewDescriptor>> DCsRemoved;
    }
}
