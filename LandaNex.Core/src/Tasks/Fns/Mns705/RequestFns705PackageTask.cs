/*
 * Task marked Obsolete that RequestFns705PackageJob lists as its task. It looks up the bad-DC
 * record for the job's circulation and removes it when one is found, and processes no package. Any
 * other job type returns null immediately, and the result is null in every case.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Mns705
{
    [Obsolete("Получаение 705 не поддерживается")]
    public class RequestFns705PackageTask : RequestPackageTaskBase
    {
        private readonly IBadDCCore badDcCore;

        public RequestFns705PackageTask(IDCManager dcManager,
                                        IBadTransactionInfoManager badTransactionInfoManager, 
                                        IDCOrganizationChecker dcOrganizationChecker,
                                        [NotNull] IBadDCCore badDcCore)
            : base(dcManager, badTransactionInfoManager, dcOrganizationChecker)
        {
            this.badDcCore = badDcCore ?? throw new ArgumentNullException("badDcCore");
        }

        public override bool IsActual(IJob job)
        {
            // Always true, so this task adds no job-based condition of its own.
            return true;
        }

        protected override object DoExecute(IJob job)
        {
            var initJob = job as RequestFns705PackageJob;
            if (initJob == null)
            {
                return null;
            }

            var dcid = initJob.DCId;
            // A null lookup skips removal. A record that is found is removed by its own Id rather
            // than by the DC id.
            var badDcInfo = badDcCore.FindByDCid(dcid);
            if (badDcInfo != null)
            {
                badDcCore.Remove(badDcInfo.Id);
            }

            return null;
        }
    }
}
