/*
 * Organization lookups on an account: by matching Inn and Kpp among its FnsOrganizations, and
 * through its head organization's InnKppInnFl.
 */
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public static class IAccountExtensions
    {
        /// <summary>
        /// First organization whose Inn and Kpp both equal the given pair, or null when none does.
        /// </summary>
        [CanBeNull]
        public static IOrganization FindOrganization(this IAccount account, InnKpp innKpp)
        {
            return account.FnsOrganizations.FirstOrDefault(organization => organization.Inn == innKpp.Inn && organization.Kpp == innKpp.Kpp);
        }

        /// <summary>
        /// Null when the account has no head organization.
        /// </summary>
        [CanBeNull]
        public static string GetInnKppInnFl(this IAccount account)
        {
            var headOrganization = account.FindHeadOrganization();
            if(headOrganization == null)
                return null;
            return headOrganization.InnKppInnFl;
        }
    }
}
