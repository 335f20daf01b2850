/*
 * Declares the contract for building an ICheckResultDescription from a LandaNex check result
 * together with an IDC. The result is annotated as never null.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.CheckResultDescriptions;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters.Extractors
{
    public interface ICheckResultDescriptionExtractor
    {
        [NotNull]
        ICheckResultDescription ExtractFrom([NotNull] LandaNexCheckResultInfo checkResultInfo,
                                            [NotNull] IDC dc);
    }
}
