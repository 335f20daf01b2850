/*
 * The automatic-send variant of the ION request task. Before the shared send logic runs, it checks
 * whether the request's taxpayer INN belongs to the circulation's account. Only when it does not,
 * or when there is no account, does it ask the payer-organization checker to confirm that the
 * organization exists.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    internal class SendAutoFnsIonRequestTask : SendFnsIonRequestBaseTask
    {
        public SendAutoFnsIonRequestTask(
            IDCManager dcManager,
            ISendFnsIon534RequestTaskImpl requestTaskImpl,
            IFnsIonPayerOrganizationChecker payerOrganizationChecker,
            IIonMriCodeChecker ionMriCodeChecker, IFnsIonRequestParser fnsIonRequestParser)
            : base(dcManager, requestTaskImpl, ionMriCodeChecker)
        {
            this.payerOrganizationChecker = payerOrganizationChecker;
            this.fnsIonRequestParser = fnsIonRequestParser;
        }

        protected override object DoExecute(IJob job)
        {
            // The job is cast to IDCJob, so a job of any other kind throws InvalidCastException
            // here.
            var sendFnsIonRequestJob = (IDCJob)job;
            var dc = sendFnsIonRequestJob.GetDC<IFnsIonDC>(dcManager);
            var parsedRequestInfo = fnsIonRequestParser.Parse(dc.GetRequest());

            var account = dc.Account;
            // Only the INN is compared; the KPP is ignored. For example, with account
            // organizations of INN A and B, a request for A skips the check, while a request for
            // C, or a circulation without an account, runs it.
            if(account == null || !account.FnsOrganizations.Select(o => o.Inn).Contains(parsedRequestInfo.TaxPayerInnKpp.Inn))
            {
                payerOrganizationChecker.CheckOrganizationExists(dc, true);
            }

            // The base then rejects a missing inspection, checks the MRI code and sends the
            // request.
            return base.DoExecute(job);
        }

        private readonly IFnsIonPayerOrganizationChecker payerOrganizationChecker;
        private readonly IFnsIonRequestParser fnsIonRequestParser;
    }
}
