/*
 * Marked InstanceIsThreadSafe; creates update-info fetchers, with a flag to suppress UI, and is
 * annotated to return non-null.
 */
using JetBrains.Annotations;

using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
{
    [InstanceIsThreadSafe]
    public interface IAutoUpdateInfoFetcherFactory
    {
        [NotNull]
        IAutoUpdateInfoFetcher CreateAutoUpdateInfoFetcher(bool suppressUI);
    }
}
