/*
 * Marked InstanceIsThreadSafe; tells whether an update is needed, triggers a check, or fetches
 * update info that may be null.
 */
using JetBrains.Annotations;

using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
{
    [InstanceIsThreadSafe]
    public interface IAutoUpdateService
    {
        bool LandaNexNeedsUpdate();
        void CheckForUpdatesUsingDefaultServer();
        [CanBeNull]
        AutoUpdateInfo GetAutoUpdateInfoFromDefaultServer();
    }
}
