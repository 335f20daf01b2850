/*
 * Passes the job's account, docflow and IsRetry flag to the account last-package-date updater and
 * returns null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common
{
    public class UpdateAccountLastPackageDateTimeTask : Task
    {
        private readonly IAccountLastPackageDateTimeUpdater updater;

        /// <summary>
        /// The updater is required; null throws ArgumentNullException.
        /// </summary>
        public UpdateAccountLastPackageDateTimeTask([NotNull] IAccountLastPackageDateTimeUpdater updater)
        {
            if (updater == null)
                throw new ArgumentNullException("updater");
            this.updater = updater;
        }

        protected override object DoExecute(IJob job)
        {
            // The cast throws InvalidCastException for jobs not derived from
            // RequestLandaNexDocflowJobBase, and the docflow is fetched before the update runs.
            var requestJob = (RequestLandaNexDocflowJobBase)job;
            updater.Update(requestJob.GetAccount(), requestJob.GetDocflowOrThrowException(), requestJob.IsRetry);
            return null;
        }
    }
}
