/*
 * Updates the status of a stored FSS DC from a received docflow. The DC is loaded by the job's
 * DCId and the docflow is taken from the job. The FSS status updater receives both, and the task
 * returns null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Fss
{
    public class UpdateFssDCStatusTask : Task
    {
        public UpdateFssDCStatusTask([NotNull] IFssStatusUpdater fssStatusUpdater, [NotNull] IFssManager fssManager)
        {
            if(fssStatusUpdater == null)
                throw new ArgumentNullException("fssStatusUpdater");
            if(fssManager == null)
                throw new ArgumentNullException("fssManager");
            this.fssStatusUpdater = fssStatusUpdater;
            this.fssManager = fssManager;
        }

        protected override object DoExecute(IJob job)
        {
            var docflowJob = (RequestLandaNexDocflowJobBase)job;
            var dc = fssManager.Get(docflowJob.DCId);
            // If the job carries no docflow this call throws, so the updater is never reached
            // without one.
            var docflow = docflowJob.GetDocflowOrThrowException();
            fssStatusUpdater.Update(dc, docflow);
            return null;
        }

        private readonly IFssStatusUpdater fssStatusUpdater;
        private readonly IFssManager fssManager;
    }
}
