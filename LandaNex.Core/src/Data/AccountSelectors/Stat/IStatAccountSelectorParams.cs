/*
 * Selection parameters for Stat accounts that add a single Okpo string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Stat
{
    public interface IStatAccountSelectorParams : IAccountSelectorParams
    {
        string Okpo { get; }
    }
}
