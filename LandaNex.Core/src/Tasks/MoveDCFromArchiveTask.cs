/*
 * Moves a job's DC out of the archive when the DC still exists; the result is always null.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
public class MoveDCFromArchiveTask : Task
    {
        public MoveDCFromArchiveTask([NotNull] IDCManager dcManager)
        {
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
        }

        public override bool IsActual(IJob job)
        {
            if (!base.IsActual(job))
                return false;

            var dcJob = (IDCJob)job;
            return dcManager.Exists(dcJob.DCId);
        }

        protected override object DoExecute(IJob job)
        {
            var dcJob = (IDCJob)job;
            var dc = dcManager.GetDC(dcJob.DCId);
            // Unlike ChangeReadState, this call takes the DC first and the flag second; false here
            // means not archived.
            dcManager.ChangeArchivedState(dc, false);
            return null;
        }

        private readonly IDCManager dcManager;
    }
}
