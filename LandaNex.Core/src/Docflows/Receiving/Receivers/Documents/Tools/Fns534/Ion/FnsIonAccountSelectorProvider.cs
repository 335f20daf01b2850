/*
 * Builds a fresh FnsIonAccountSelector on each Get call and caches nothing between calls. The
 * shared IAccountManager is wrapped in a new AccountSelectorSource with the caller's active-only
 * flag, and it is also passed to the selector directly.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.Ion
{
    public class FnsIonAccountSelectorProvider : IFnsIonAccountSelectorProvider
    {
        public FnsIonAccountSelectorProvider([NotNull] IAccountManager accountManager)
        {
            this.accountManager = accountManager ?? throw new ArgumentNullException(nameof(accountManager));
        }

        public FnsIonAccountSelector Get(bool selectActiveAccountsOnly)
        {
            return new FnsIonAccountSelector(new AccountSelectorSource(accountManager, selectActiveAccountsOnly), accountManager);
        }

        private readonly IAccountManager accountManager;
    }
}
