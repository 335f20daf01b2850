/*
 * Takes one non-null IJob to add and returns nothing.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools
{
    public interface IRequestDocflowJobsAdder
    {
        void AddJobs([NotNull] IJob job);
    }
}
