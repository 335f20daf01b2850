using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// Counts the failed attempts of each job, by job Id, while the program runs.
    /// </summary>
    public class JobExecutionAttemptsCounter
    {
        public void Log([NotNull] IJob job)
        {
            int count;
            attempts.TryGetValue(job.Id, out count);
            attempts[job.Id] = count + 1;
        }

        public int GetAttemptsCount([NotNull] IJob job)
        {
            int count;
            attempts.TryGetValue(job.Id, out count);
            return count;
        }

        private readonly Dictionary<Guid, int> attempts = new Dictionary<Guid, int>();
    }
}
