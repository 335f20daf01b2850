/*
 * Base for PFR DC jobs that passes its constructors through to PersistedDCJob. It reports the DC's
 * PFR inspection as the job's only subject.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public abstract class PFRJob : PersistedDCJob
    {
        protected PFRJob(JobType jobType) : base(jobType)
        {
        }

        protected PFRJob(JobType jobType,
                         IDC dc,
                         System.Guid documentId,
                         IJobManager jobManager) : base(jobType, dc, documentId, jobManager)
        {
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            // The DC is loaded through the manager as IPfrDC, so the job's DC must implement that
            // interface.
            var pfrDC = this.GetDC<IPfrDC>(dcManager);
            return new ISubject[] {pfrDC.PfrInspection};
        }
    }
}
