/*
 * Selection parameters for Fns accounts: an InnKpp value and a Knd string, on top of the base
 * organization key.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns
{
    public interface IFnsAccountSelectorParams : IAccountSelectorParams
    {
        InnKpp InnKpp { get; }
        string Knd { get; }
    }
}
