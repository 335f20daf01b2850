using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
{
    /// <summary>
    /// The service instance may be shared across threads.
    /// </summary>
    [InstanceIsThreadSafe]
    public interface IAutoUpdateService
    {
        bool LandaNexNeedsUpdate();
        void CheckForUpdatesUsingDefaultServer();
        /// <summary>
        /// Unlike the fetcher, this can return null.
        /// </summary>
        [CanBeNull]
        AutoUpdateInfo GetAutoUpdateInfoFromDefaultServer();
    }
}
