/*
 * Describes a failed job for display: fixed message texts, plus job-specific technical info and an
 * RTF detail message. The decision text may be null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations
{
    public interface IJobErrorPresentation
    {
        string ErrorMessage { get; }
        string Comment { get; }
        string TitleMessage { get; }
        string Description { get; }
        string AssemblyInfo { get; }
        string GetTechnicalInfo([NotNull] IJob job);
        string GetRtfDetailedMessage([NotNull] IJob job, [CanBeNull] string decisionText);
    }
}
