/*
 * Marked InstanceIsThreadSafe; CheckUpdates returns a flag, and an event delivers update info
 * together with an exception.
 */
using System;

using JetBrains.Annotations;

using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
{
    [InstanceIsThreadSafe]
    public interface IAutoUpdatesChecker
    {
        event Action<AutoUpdateInfo, Exception> LandaNexUpdateRequired;
        bool CheckUpdates();
    }
}
