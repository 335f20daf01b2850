/*
 * Lists warning kinds for adding documents; Unspecified, as the first member, is the default zero
 * value.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public enum AddDocumentWarningType
    {
        Unspecified,
        OrganizationMissing,
        OrganizationAccountDisabled,
        AmbiguousAccount,
        AmbiguousOrganization,
        NoAccountsAtAll,
        WrongRegistrationNumber,
        PfrOrganizationBlocked
    }
}
