/*
 * Simple circulation API check task implementation typed to FNS ION circulations.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    public interface ICheckIonApiV2TaskImpl : ICheckSimpleDCApiTaskImpl<IFnsIonDC>
    {
    }
}
