/*
 * Selection parameters for Pfr accounts, keyed by a non-null PfrRegNumber string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByRegNumber
{
    public interface IPfrAccountSelectorParams : IAccountSelectorParams
    {
        [NotNull]
        string PfrRegNumber { get; }
    }
}
