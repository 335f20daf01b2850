/*
 * Supplies an account's FNS organizations to the shared accessor base. It loads them through
 * OrganizationsManager by account id and exposes a per-account cached instance through a nested
 * factory.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class FnsOrganizationsAccessor : OrganizationsAccessor<IOrganization>
    {
        public FnsOrganizationsAccessor(IAccount account)
            : base(account)
        {
        }

        /// <summary>
        /// Called by the base only when its cache is empty or a reload is forced; returns the
        /// organizations stored for Account.Id.
        /// </summary>
        protected override System.Collections.Generic.List<IOrganization> GetListInternal(INHibernateService hibernateService)
        {
            var organizationsManager = new OrganizationsManager(hibernateService, new QueryManager(hibernateService));
            return organizationsManager.GetOrganizations(Account.Id);
        }

        /// <summary>
        /// Lets Attach reach another account's FNS list so an organization moving between accounts
        /// is removed from its old owner.
        /// </summary>
        protected override IOrganizationsAccessor<IOrganization> GetListFor(IAccount account)
        {
            return account.FnsOrganizations;
        }

        /// <summary>
        /// Shortcut to the base factory closed over this type; Get returns one shared instance per
        /// account id.
        /// </summary>
        public static class Factory
        {
            public static void ClearCache()
            {
                OrganizationsAccessor<IOrganization>.Factory<FnsOrganizationsAccessor>.ClearCache();
            }

            public static FnsOrganizationsAccessor Get(Account account)
            {
                return OrganizationsAccessor<IOrganization>.Factory<FnsOrganizationsAccessor>.Get(account);
            }
        }

    }
}
