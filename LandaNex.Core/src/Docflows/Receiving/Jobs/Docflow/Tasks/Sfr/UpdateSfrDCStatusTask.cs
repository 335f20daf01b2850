/*
 * Updates the status of an SFR report DC from a received docflow. The DC comes from the SFR
 * manager by the job's DCId and the docflow comes from the job. Both go to the status updater, and
 * the task returns null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Sfr
{
    public class UpdateSfrDCStatusTask : Task
    {
        public UpdateSfrDCStatusTask([NotNull] ISfrReportDCStatusUpdater sfrStatusUpdater, [NotNull] ISfrReportDcManager sfrManager)
        {
            if(sfrStatusUpdater == null)
                throw new ArgumentNullException("sfrStatusUpdater");
            if(sfrManager == null)
                throw new ArgumentNullException("sfrManager");
            this.sfrStatusUpdater = sfrStatusUpdater;
            this.sfrManager = sfrManager;
        }

        protected override object DoExecute(IJob job)
        {
            // The job must be a RequestLandaNexDocflowJobBase; any other job type fails with
            // InvalidCastException.
            var docflowJob = (RequestLandaNexDocflowJobBase)job;
            // The DC lookup runs before the docflow check, so any error from the lookup surfaces
            // first.
            var dc = sfrManager.Get(docflowJob.DCId);
            // When the job holds no docflow, this call stops the task before the updater is
            // reached.
            var docflow = docflowJob.GetDocflowOrThrowException();
            sfrStatusUpdater.Update(dc, docflow);
            return null;
        }

        private readonly ISfrReportDCStatusUpdater sfrStatusUpdater;
        private readonly ISfrReportDcManager sfrManager;
    }
}
