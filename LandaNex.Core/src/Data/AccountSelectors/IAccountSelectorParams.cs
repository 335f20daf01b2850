/*
 * Base contract for selector parameters: each exposes its organization key as a string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors
{
    public interface IAccountSelectorParams
    {
        string GetOrganizationKey();
    }
}
