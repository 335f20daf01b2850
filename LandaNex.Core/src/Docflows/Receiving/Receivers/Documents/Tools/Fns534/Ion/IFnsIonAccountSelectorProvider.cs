/*
 * Get returns a non-null FnsIonAccountSelector, limited to active accounts when
 * selectActiveAccountsOnly is true.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.Ion
{
    public interface IFnsIonAccountSelectorProvider
    {
        [NotNull]
        FnsIonAccountSelector Get(bool selectActiveAccountsOnly);
    }
}
