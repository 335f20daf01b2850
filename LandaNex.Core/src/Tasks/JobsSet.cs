/*
 * A set of jobs keyed by job equality rather than by reference. Each job is wrapped so the
 * dictionary compares entries with IJob.EqualsJob and hashes them by type and circulation id. The
 * queue uses it to reject jobs equal to ones it already holds.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using System.Collections.Generic;

    internal class JobsSet
    {
        public bool Contains(IJob job)
        {
            return hash.ContainsKey(new JobWrapper(job));
        }

        public void Add(IJob job)
        {
            // Dictionary.Add throws if an equal job is already present, so the queue checks
            // Contains before adding.
            hash.Add(new JobWrapper(job), null);
        }

        public IEnumerable<IJob> GetValues()
        {
            foreach(var t in hash.Keys)
                yield return t.Job;
        }

        public void Add(IEnumerable<IJob> jobs)
        {
            foreach(var job in jobs)
                Add(job);
        }

        public void Remove(IJob job)
        {
            hash.Remove(new JobWrapper(job));
        }

        public void Remove(IEnumerable<IJob> jobs)
        {
            foreach(var job in jobs)
                Remove(job);
        }

        private class JobWrapper
        {
            public JobWrapper(IJob job)
            {
                this.job = job;
                // The hash is computed once, when the job is wrapped.
                this.hashCode = CreateHashCode(this.job);
            }

            public override bool Equals(object obj)
            {
                // Equality defers to the stored job's EqualsJob, so two separate instances can
                // count as the same entry.
                return Job.EqualsJob(((JobWrapper)obj).Job);
            }

            public override int GetHashCode()
            {
                return hashCode;
            }

            public IJob Job
            {
                get { return job; }
            }

            private static int CreateHashCode(IJob job)
            {
                // Batch jobs hash by their own GetHashCode. Other jobs combine their runtime
                // type's hash times 397 with DCId for document jobs, or with 0 otherwise.
                if(job is IBatchJob)
                    return job.GetHashCode();
                var dcJob = job as IDCJob;
                return job.GetType().GetHashCode()*397 ^ (dcJob != null ? dcJob.DCId.GetHashCode() : 0);
            }

            private readonly IJob job;
            private readonly int hashCode;
        }

        private readonly IDictionary<JobWrapper, object> hash = new Dictionary<JobWrapper, object>();
    }
}
