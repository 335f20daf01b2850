/*
 * Task that, for a RequestGprPackageJob, deletes the circulation's bad-DC record if one exists and
 * does nothing else. It always reports itself actual and always returns null. Jobs of any other
 * type are ignored.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.FnsGpr
{
    [Obsolete("Получение 705 не поддерживается")]
    public class RequestGPRPackageTaskStub : RequestPackageTaskBase
    {
        private readonly IBadDCCore badDcCore;

        public RequestGPRPackageTaskStub(IDCOrganizationChecker dcOrganizationChecker, IDCManager dcManager,
                                         IBadTransactionInfoManager badTransactionInfoManager,
                                         [NotNull] IBadDCCore badDcCore)
            : base(dcManager, badTransactionInfoManager, dcOrganizationChecker)
        {
            this.badDcCore = badDcCore ?? throw new ArgumentNullException("badDcCore");
        }

        public override bool IsActual(IJob job)
        {
            return true;
        }

        protected override object DoExecute(IJob job)
        {
            var initJob = job as RequestGprPackageJob;
            if (initJob == null)
            {
                return null;
            }

            var dcid = initJob.DCId;
            // A null lookup means there is nothing to remove. A record that is found is removed by
            // its own Id, not by the DC id.
            var badDcInfo = badDcCore.FindByDCid(dcid);
            if (badDcInfo != null)
            {
                badDcCore.Remove(badDcInfo.Id);
            }

            return null;
        }
    }
}
