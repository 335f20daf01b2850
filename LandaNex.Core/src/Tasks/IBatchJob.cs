/*
 * A job made of enumerable sub-jobs, with a Restart operation for the whole batch.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

// ReSharper disable once CheckNamespace
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IBatchJob: IJob
    {
        IEnumerable<IJob> SubJobs { get; }
        void Restart();
    }
}
