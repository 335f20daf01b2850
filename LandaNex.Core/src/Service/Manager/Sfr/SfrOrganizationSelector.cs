/*
 * Picks the SFR organization for an INN/KPP and registration number by running the PFR INN/KPP
 * account selector over all accounts from the account manager.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByInnKpp;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Sfr
{
    public class SfrOrganizationSelector : ISfrOrganizationSelector
    {
        public SfrOrganizationSelector([NotNull] IAccountManager accountManager)
        {
            this.accountManager = accountManager ?? throw new ArgumentNullException(nameof(accountManager));
        }

        public IOrganization GetSfrOrganizationFor(InnKpp innKpp, string regNumber)
        {
            if (innKpp == null)
                throw new ArgumentNullException(nameof(innKpp));
            if (regNumber == null)
                throw new ArgumentNullException(nameof(regNumber));
            // The reg number goes only to the selector constructor; the params object carries the
            // INN/KPP alone.
            var accountSelector = new PFRAccountSelectorByInnKpp(accountManager.GetAll(), innKpp, regNumber);
            var account = accountSelector.GetSuitableAccount(new PFRAccountSelectorByInnKppParam(innKpp), null, null);
            // Unlike the PFR selector, the result is not the account's Organization itself but
            // what FindSuitableOrganization(true) returns for it.
            return account.Organization.FindSuitableOrganization(true);
        }

        private readonly IAccountManager accountManager;
    }
}
