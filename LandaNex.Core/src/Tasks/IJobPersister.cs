/*
 * Saves a persisted DC job along with its string parameters, or removes it. The job manager
 * argument may be null in both calls.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IJobPersister
    {
        void SaveJob(PersistedDCJob job, Dictionary<string, string> jobParams, [CanBeNull] IJobManager jobManager);
        
        void RemoveJob(PersistedDCJob job, [CanBeNull] IJobManager jobManager);
    }
}
