/*
 * Describes a search criterion: a text for its search condition, the account it applies to (which
 * may be null), the organization key and the selector parameters.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors
{
    public interface IAccountSearchCriterionDescription
    {
        string GetSearchConditionDescription();

        [CanBeNull]
        IAccount Account { get; }
        string OrganizationKey { get; }
        IAccountSelectorParams Params { get; }
    }
}
