/*
 * Contract for obtaining WarrantInfoData for an IDC, given the LandaNex check result. Unlike the
 * extractors, it takes the IDC first, and its result is annotated never null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters.Extractors
{
    public interface IWarrantInfoDataRequester
    {
        [NotNull]
        WarrantInfoData RequestWarrantFor([NotNull] IDC dc,
                                          [NotNull] LandaNexCheckResultInfo checkResultInfo);
    }
}
