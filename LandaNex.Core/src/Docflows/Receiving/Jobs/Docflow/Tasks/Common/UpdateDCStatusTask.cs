/*
 * Reloads a DC by the job's DCId and passes it to the status updater; the task returns null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common
{
    public class UpdateDCStatusTask<TDC> : Task where TDC : IDC
    {
        public UpdateDCStatusTask([NotNull] IDCManager<TDC> dcManager, [NotNull] IDCStatusUpdater<TDC> statusUpdater)
        {
            if(dcManager == null)
                throw new ArgumentNullException("dcManager");
            if(statusUpdater == null)
                throw new ArgumentNullException("statusUpdater");
            this.dcManager = dcManager;
            this.statusUpdater = statusUpdater;
        }

        protected override object DoExecute(IJob job)
        {
            // This task casts to IDCJob rather than RequestLandaNexDocflowJobBase, so any job
            // implementing that interface works; other jobs throw InvalidCastException.
            var docflowJob = (IDCJob)job;
            // The DC is read from the manager on each run rather than taken from the job.
            var dc = dcManager.Get(docflowJob.DCId);
            statusUpdater.UpdateDCStatus(dc);
            return null;
        }

        private readonly IDCManager<TDC> dcManager;
        private readonly IDCStatusUpdater<TDC> statusUpdater;
    }
}
