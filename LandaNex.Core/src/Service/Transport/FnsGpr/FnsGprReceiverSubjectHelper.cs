/*
 * Assigns inspections, and the reporting account with its organization, to a report circulation,
 * leaving the storage to the MNS and FNS report managers. Both account paths end in
 * IFnsReportManager.AssignOrganization; they differ only in where the account comes from. When the
 * selector is used, it is queried with the value of the report's GetInnKpp.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    internal sealed class FnsGprReceiverSubjectHelper : IFnsGprReceiverSubjectHelper
    {
        public FnsGprReceiverSubjectHelper(
            [NotNull] IMNSReportManager mnsReportManager,
            [NotNull] IFnsReportManager fnsReportManager,
            [NotNull] FnsAccountSelector accountSelector)
        {
            if (mnsReportManager == null)
                throw new ArgumentNullException("mnsReportManager");
            if (fnsReportManager == null)
                throw new ArgumentNullException("fnsReportManager");
            if (accountSelector == null)
                throw new ArgumentNullException("accountSelector");

            this.mnsReportManager = mnsReportManager;
            this.fnsReportManager = fnsReportManager;
            this.accountSelector = accountSelector;
        }

        public void AssignInspections(
            MNSReportDC dc,
            string inspectionId,
            string terrInspectionId)
        {
            mnsReportManager.AssignInspections(dc, inspectionId, terrInspectionId);
        }

        /// <summary>
        /// Unlike the check variant, this path never consults FindSuitableAccount and always asks
        /// the selector.
        /// </summary>
        public void GetAccountAndOrganizationAndAssignTo(MNSReportDC dc)
        {
            var accountAndOrganization = GetSuitableAccount(dc);
            fnsReportManager.AssignOrganization(dc, accountAndOrganization);
        }

        public void CheckAccountAndOrganizationIsAssignedTo(MNSReportDC dc)
        {
            // FindSuitableAccount wins when it returns an account; only a null result falls back
            // to the selector, and either way the organization is assigned again.
            var accountAndOrganization = mnsReportManager.FindSuitableAccount(dc) ?? GetSuitableAccount(dc);
            fnsReportManager.AssignOrganization(dc, accountAndOrganization);
        }

        /// <summary>
        /// The circulation is taken as IFnsReportDC. The selector gets the report's GetInnKpp
        /// value, with organizationId and account both passed as null.
        /// </summary>
        private AccountAndOrganization<IOrganization> GetSuitableAccount([NotNull] IFnsReportDC dc)
        {
            var report = dc.GetReport();
            return accountSelector
                .GetSuitableAccount(new FnsAccountSelectorParams(report.GetInnKpp()), organizationId: null, account: null);
        }

        private readonly IMNSReportManager mnsReportManager;
        private readonly IFnsReportManager fnsReportManager;
        private readonly FnsAccountSelector accountSelector;
    }
}
