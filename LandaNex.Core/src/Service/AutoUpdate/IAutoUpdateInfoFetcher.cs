/*
 * Fetches update information from the default server; the result is annotated non-null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
{
    public interface IAutoUpdateInfoFetcher
    {
        [NotNull]
        AutoUpdateInfo GetAutoUpdateInfoFromDefaultServer();
    }
}
