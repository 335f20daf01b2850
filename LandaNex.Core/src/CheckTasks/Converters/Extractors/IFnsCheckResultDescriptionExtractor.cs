/*
 * Contract mapping a LandaNex check result to an Fns534ReportCheckResultDescription without any
 * IDC. Both the argument and the result are marked not null.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.CheckResultDescriptions;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters.Extractors
{
    public interface IFnsCheckResultDescriptionExtractor
    {
        [NotNull]
        Fns534ReportCheckResultDescription ExtractFrom([NotNull] LandaNexCheckResultInfo checkResultInfo);
    }
}
