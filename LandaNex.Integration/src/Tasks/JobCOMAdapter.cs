/*
 * Wraps a core IJob for COM, exposing its text and the job itself. The Job property lets
 * JobExecuterCOMAdapter unwrap a _Job back to the core job.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tasks
{
    [Guid("FE8B8B40-B7C9-4cae-AA44-461153BB9494")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class JobCOMAdapter : _Job
    {
        private readonly IJob job;

        private JobCOMAdapter(IJob job)
        {
            this.job = job;
        }

        public string Text()
        {
            return job.Text();
        }

        public int GetSize()
        {
            // Always returns 0; the wrapped job is not consulted.
            return 0;
        }

        internal static JobCOMAdapter Create(IJob job)
        {
            // A null job gives a null adapter, so ActiveJob can return null.
            return job == null ? null : new JobCOMAdapter(job);
        }

        public IJob Job
        {
            get { return job; }
        }
    }
}
