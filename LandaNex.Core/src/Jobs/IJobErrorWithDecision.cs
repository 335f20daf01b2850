/*
 * Pairs a failed IJob and its Exception with error, decision and tooltip texts, plus an
 * IJobErrorPresentation for displaying the error.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Jobs
{
    public interface IJobErrorWithDecision
    {
        string GetErrorText();
        string GetDecisionText();
        string GetToolTipText();
        [NotNull]
        IJob Job { get; }
        [NotNull]
        Exception Exception { get; }
        [NotNull]
        IJobErrorPresentation JobErrorPresentation { get; }
    }
}
