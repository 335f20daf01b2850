/*
 * Produces WarrantInfoData for an IFns534DC; by its annotations, neither the argument nor the
 * result may be null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    public interface IWarrantInfoRequester
    {
        [NotNull]
        WarrantInfoData GetWarrantInfo([NotNull] IFns534DC dc);
    }
}
