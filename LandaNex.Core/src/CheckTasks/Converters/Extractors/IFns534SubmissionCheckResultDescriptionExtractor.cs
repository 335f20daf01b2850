/*
 * Contract that turns a LandaNex check result into an Fns534SubmissionCheckResultDescription.
 * Unlike the general extractor, it takes no IDC, and its result is annotated not null.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.CheckResultDescriptions;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters.Extractors
{
    public interface IFns534SubmissionCheckResultDescriptionExtractor
    {
        [NotNull]
        Fns534SubmissionCheckResultDescription ExtractFrom([NotNull] LandaNexCheckResultInfo checkResultInfo);
    }
}
