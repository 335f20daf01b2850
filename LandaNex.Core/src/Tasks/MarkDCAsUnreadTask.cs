/*
 * Marks a job's DC as unread, but only if the DC still exists.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
public class MarkDCAsUnreadTask : Task
    {
        public MarkDCAsUnreadTask([NotNull] IDCManager dcManager)
        {
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
        }

        public override bool IsActual(IJob job)
        {
            if (!base.IsActual(job))
                return false;

            // The job must be an IDCJob. The existence check makes the task not actual for a
            // deleted DC instead of letting DoExecute fail.
            var dcJob = (IDCJob)job;
            return dcManager.Exists(dcJob.DCId);
        }

        protected override object DoExecute(IJob job)
        {
            var dcJob = (IDCJob)job;
            var dc = dcManager.GetDC(dcJob.DCId);
            dcManager.ChangeReadState(false, dc);
            return null;
        }

        private readonly IDCManager dcManager;
    }
}
