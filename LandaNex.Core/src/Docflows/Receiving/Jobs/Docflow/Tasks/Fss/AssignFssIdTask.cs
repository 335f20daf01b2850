/*
 * Copies the FSS id from a received docflow's description onto the stored FSS DC identified by the
 * job's DCId. The task returns null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Fss
{
    public class AssignFssIdTask : Task
    {
        public AssignFssIdTask([NotNull] IFssManager fssManager)
        {
            if(fssManager == null)
                throw new ArgumentNullException("fssManager");
            this.fssManager = fssManager;
        }

        protected override object DoExecute(IJob job)
        {
            var docflowJob = (RequestLandaNexDocflowJobBase)job;
            var dc = fssManager.Get(docflowJob.DCId);
            // The docflow must already be stored on the job; the DC is loaded first, so any error
            // from that lookup surfaces before the missing-docflow check.
            var docflow = docflowJob.GetDocflowOrThrowException();
            fssManager.AssignFssId(dc, docflow.Description.FssId);
            return null;
        }

        private readonly IFssManager fssManager;
    }
}
