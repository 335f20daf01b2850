/*
 * Loads the DC named by a docflow job's DCId through the DC manager and hands it, with the job's
 * account, to the organization checker. The task result is always null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common
{
    public class CheckDCOrganizationTask<TDC> : Task where TDC : IDC
    {
        public CheckDCOrganizationTask([NotNull] IDCManager<TDC> dcManager, [NotNull] IDCOrganizationChecker dcOrganizationChecker)
        {
            if(dcManager == null)
                throw new ArgumentNullException("dcManager");
            if(dcOrganizationChecker == null)
                throw new ArgumentNullException("dcOrganizationChecker");
            this.dcManager = dcManager;
            this.dcOrganizationChecker = dcOrganizationChecker;
        }

        protected override object DoExecute(IJob job)
        {
            // The job must be a RequestLandaNexDocflowJobBase because DCId and GetAccount come
            // from that type; any other job fails here with InvalidCastException.
            var docflowJob = (RequestLandaNexDocflowJobBase)job;
            var dc = dcManager.GetDC(docflowJob.DCId);
            var account = docflowJob.GetAccount();
            dcOrganizationChecker.Check(dc, account);
            return null;
        }

        private readonly IDCManager<TDC> dcManager;
        private readonly IDCOrganizationChecker dcOrganizationChecker;
    }
}
