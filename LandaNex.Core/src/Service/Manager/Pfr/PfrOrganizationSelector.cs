/*
 * Turns a registration number, or an INN/KPP plus reg number, into the PFR organization of a
 * matching account. Each method loads every account from the account manager, builds a new
 * selector over them and returns the chosen account's Organization. FindPfrOrganizationFor
 * tolerates a missing account by returning null, while both GetPfrOrganizationFor overloads
 * dereference the account directly.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByInnKpp;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByRegNumber;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr
{
    public class PfrOrganizationSelector : IPfrOrganizationSelector
    {
        public PfrOrganizationSelector([NotNull] IAccountManager accountManager)
        {
            this.accountManager = accountManager ?? throw new ArgumentNullException(nameof(accountManager));
        }

        public IPFROrganization FindPfrOrganizationFor(string regNumber)
        {
            if (regNumber == null)
                throw new ArgumentNullException(nameof(regNumber));
            // The reg number is given both to the selector constructor and in its params object.
            var accountSelector = new PfrAccountSelector(accountManager.GetAll(), regNumber);
            var account = accountSelector.FindSuitableAccount(new PfrAccountSelectorParams(regNumber), null, null);
            // A null account from FindSuitableAccount becomes a null organization rather than an
            // exception.
            return account?.Organization;
        }

        public IPFROrganization GetPfrOrganizationFor(string regNumber)
        {
            if (regNumber == null)
                throw new ArgumentNullException(nameof(regNumber));
            var accountSelector = new PfrAccountSelector(accountManager.GetAll(), regNumber);
            var account = accountSelector.GetSuitableAccount(new PfrAccountSelectorParams(regNumber), null, null);
            return account.Organization;
        }

        public IPFROrganization GetPfrOrganizationFor(InnKpp innKpp, string regNumber)
        {
            if (innKpp == null)
                throw new ArgumentNullException(nameof(innKpp));
            if (regNumber == null)
                throw new ArgumentNullException(nameof(regNumber));
            // Selection is by INN/KPP. regNumber goes only to the selector constructor, while the
            // params object carries the INN/KPP alone.
            var accountSelector = new PFRAccountSelectorByInnKpp(accountManager.GetAll(), innKpp, regNumber);
            var account = accountSelector.GetSuitableAccount(new PFRAccountSelectorByInnKppParam(innKpp), null, null);
            return account.Organization;
        }

        private readonly IAccountManager accountManager;
    }
}
