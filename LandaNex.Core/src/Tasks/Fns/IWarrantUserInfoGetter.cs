/*
 * Returns WarrantInfoData for an FNS 534 circulation, shaped like IWarrantLocalInfoGetter.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public interface IWarrantUserInfoGetter
    {
        WarrantInfoData Get(IFns534DC dc);
    }
}
