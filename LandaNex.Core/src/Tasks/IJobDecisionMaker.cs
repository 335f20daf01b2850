/*
 * Chooses retry, cancel, skip or stop for a job that failed with an error.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IJobDecisionMaker
    {
        JobProcessDecision MakeDecision([NotNull] IJob failedJob, [NotNull] Exception error);
    }
}
