/*
 * Recognizes PFR registration reasons by looking for known phrases inside the free-text reason
 * string.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Service;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR
{
    public static class PfrRegistrationReason
    {
        public static bool ContainsReason(string whyNeedsRegistration, params string[] reasons)
        {
            // This is a substring match. Null or empty text gives false, and so does an empty
            // reasons list; any one phrase found anywhere in the text gives true.
            return !string.IsNullOrEmpty(whyNeedsRegistration) && reasons.Any(whyNeedsRegistration.Contains);
        }

        public static bool OrganizationIsNotRegistered(string whyNeedsRegistration)
        {
            return ContainsReason(whyNeedsRegistration, OrganizationNotRegisteredInService);
        }

        public static bool OrganizationIsBlocked(string whyNeedsRegistration)
        {
            return ContainsReason(whyNeedsRegistration, OrganizationBlockedInService);
        }

        internal static bool OrganizationIsBlocked([NotNull] IPFROrganization pfrOrganization)
        {
            // The reason text counts only while NeedsRegistration is true, so a leftover reason on
            // a registered organization is ignored.
            return pfrOrganization.NeedsRegistration && OrganizationIsBlocked(pfrOrganization.WhyNeedsRegistration);
        }

        private const string OrganizationNotRegisteredInService = "Организация не зарегистрирована в сервисе ПФР";
        private const string OrganizationBlockedInService = "Организация заблокирована в сервисе ПФР";
    }
}
