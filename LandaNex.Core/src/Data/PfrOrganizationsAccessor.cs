/*
 * Supplies an account's PFR organizations to the shared accessor base. It loads them through a PFR
 * subject manager and exposes a per-account cached instance through a nested factory.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class PfrOrganizationsAccessor : OrganizationsAccessor<IPFROrganization>
    {
        public PfrOrganizationsAccessor(IAccount account)
            : base(account)
        {
        }

        /// <summary>
        /// One QueryManager is shared by the certificate manager and the PFR manager within this
        /// load.
        /// </summary>
        protected override System.Collections.Generic.List<IPFROrganization> GetListInternal(INHibernateService hibernateService)
        {
            var cache = new QueryManager(hibernateService);
            var certificateManager = new CertificateManager(hibernateService, cache);
            IPFRSubjectManager pfrManager = new PFRSubjectManager(hibernateService, cache, certificateManager);
            // Called by the base only when its cache is empty or a reload is forced.
            return pfrManager.GetPfrOrganizations(Account.Id);
        }

        /// <summary>
        /// Used by Attach to remove an organization from its previous account's PFR list.
        /// </summary>
        protected override IOrganizationsAccessor<IPFROrganization> GetListFor(IAccount account)
        {
            return account.PfrOrganizations;
        }

        /// <summary>
        /// Shortcut to the base factory closed over this type; Get returns one shared instance per
        /// account id, and ClearCache drops them all.
        /// </summary>
        public static class Factory
        {
            public static void ClearCache()
            {
                OrganizationsAccessor<IPFROrganization>.Factory<PfrOrganizationsAccessor>.ClearCache();
            }

            public static PfrOrganizationsAccessor Get(Account account)
            {
                return OrganizationsAccessor<IPFROrganization>.Factory<PfrOrganizationsAccessor>.Get(account);
            }
        }

    }
}
