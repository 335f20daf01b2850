/*
 * Selection parameters for PFR accounts, keyed by an InnKpp value annotated as never null.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByInnKpp
{
    public interface IPFRAccountSelectorByInnKppParam : IAccountSelectorParams
    {
        [NotNull]
        InnKpp InnKpp { get; }
    }
}
