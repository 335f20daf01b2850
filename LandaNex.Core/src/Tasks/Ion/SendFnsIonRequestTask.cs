/*
 * Task that prepares an ION request circulation and then hands it to the base send logic.
 * DoExecute loads the circulation, checks that the payer organization exists, assigns a warrant if
 * needed, and then calls the base DoExecute. The warrant comes from the organization of the
 * account that the ION manager finds suitable for the request's INN/KPP.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    internal class SendFnsIonRequestTask : SendFnsIonRequestBaseTask
    {
        public SendFnsIonRequestTask(IWarrantToDCAssigner warrantToDcAssigner, IFnsIonManager dcManager, IFnsIonPayerOrganizationChecker payerOrganizationChecker, ISendFnsIon534RequestTaskImpl requestTaskImpl, IIonMriCodeChecker ionMriCodeChecker)
            : base(dcManager, requestTaskImpl, ionMriCodeChecker)
        {
            // The same manager goes to the base as dcManager and is kept here as fnsIonManager for
            // FindSuitableAccount.
            fnsIonManager = dcManager;
            this.warrantToDcAssigner = warrantToDcAssigner;
            this.payerOrganizationChecker = payerOrganizationChecker;
        }

        protected override object DoExecute(IJob job)
        {
            // A job that is not an IDCJob makes this cast throw InvalidCastException.
            var dcJob = (IDCJob)job;
            var dc = dcJob.GetDC<IFnsIonDC>(dcManager);
            // The organization check runs before any warrant is assigned and before sending.
            payerOrganizationChecker.CheckOrganizationExists(dc, true);
            AssignWarrantIfNecessary(dcJob);
            return base.DoExecute(job);
        }

        private void AssignWarrantIfNecessary(IDCJob dcJob)
        {
            // The circulation is fetched again here rather than passed in from DoExecute.
            var dc = dcJob.GetDC<IFnsIonDC>(dcManager);
            // A warrant is assigned only to a dc still in New state that has none, so a
            // retried job never replaces an existing warrant.
            if (dc.Warrant == null && dc.Status == FnsIonDCStatus.New)
            {
                var account = dcJob.GetAccount();
                var warrantProvider = fnsIonManager.FindSuitableAccount(new FnsAccountSelectorParams(dc.GetRequest().GetInnKpp()), account);
                // If no suitable account is found, Assign receives a null organization.
                var warrantProviderOrganization = warrantProvider?.Organization;
                warrantToDcAssigner.Assign(dc, warrantProviderOrganization, account);
            }
        }

        private readonly IWarrantToDCAssigner warrantToDcAssigner;
        private readonly IFnsIonPayerOrganizationChecker payerOrganizationChecker;
        private readonly IFnsIonManager fnsIonManager;
    }
}
