/*
 * Checks the Mri code of an IFnsIonDC for an account and returns nothing.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    public interface IIonMriCodeChecker
    {
        void CheckMriCode(IAccount account, IFnsIonDC dc);
    }
}
