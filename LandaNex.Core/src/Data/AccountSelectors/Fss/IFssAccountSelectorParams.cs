/*
 * Selection parameters that add one FssRegNumber string to the base organization key contract.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fss
{
    public interface IFssAccountSelectorParams : IAccountSelectorParams
    {
        string FssRegNumber { get; }
    }
}
