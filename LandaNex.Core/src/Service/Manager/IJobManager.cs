/*
 * Declares storage of persisted DC jobs and their named string parameters: add a job with an
 * optional parameter dictionary, remove it, list the jobs, and read parameters back by job id.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IJobManager
    {
        [NotNull]
        IEnumerable<PersistedDCJob> GetJobs();

        void Add([NotNull] PersistedDCJob job, [CanBeNull] Dictionary<string, string> jobParams);

        void Remove([NotNull] PersistedDCJob job);

        [NotNull]
        IList<JobParam> GetAllParams(System.Guid jobId);

        [NotNull]
        JobParam GetJobParam(System.Guid jobId, string paramName);
    }
}
