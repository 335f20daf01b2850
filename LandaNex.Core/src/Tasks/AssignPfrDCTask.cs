/*
 * Loads the PFR report DC of a DC job and assigns PFR subjects to it only when no PFR organization
 * is set yet. It then copies the DC's account onto the job and returns the DC as the task result.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public class AssignPfrDCTask : Task
    {
        public AssignPfrDCTask([NotNull] IPfrSubjectsAssigner pfrSubjectsAssigner, [NotNull] IDCManager dcManager)
        {
            this.pfrSubjectsAssigner = pfrSubjectsAssigner ?? throw new ArgumentNullException(nameof(pfrSubjectsAssigner));
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
        }

        protected override object DoExecute(IJob job)
        {
            // The job must be an IDCJob; any other job fails here with an InvalidCastException.
            var dc = ((IDCJob) job).GetDC<IPFRReportDC>(dcManager);
            if (dc.PfrOrganization == null)
                pfrSubjectsAssigner.AssignSubjectsFor(dc, false);
			job.Account = dc.Account;
			return dc;
        }

        private readonly IPfrSubjectsAssigner pfrSubjectsAssigner;
        private readonly IDCManager dcManager;
    }
}
