/*
 * Builds the FNS and PFR organization records for an account from one OrganizationInfo and stores
 * both in the account's collections. All the work runs inside one container from
 * GetSessionCommitedContainer, which is disposed when Save ends. The factories and the NHibernate
 * service used for storing are all resolved from that container.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using KE.API.AbonentsService.Organizatons;
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations.Saving
{
    public class OrganizationSaver : IOrganizationSaver
    {
        private readonly ISessionContainerFactory sessionContainerFactory;

        public OrganizationSaver(ISessionContainerFactory sessionContainerFactory)
        {
            this.sessionContainerFactory = sessionContainerFactory;
        }

        public void Save(IAccount account, OrganizationInfo organizationInformation)
        {
            // The named constant labels the bare boolean passed to GetSessionCommitedContainer;
            // what false means is decided by the factory.
            const bool saveInSeparateSessionOnException = false;
            using(var sessionContainer = sessionContainerFactory.GetSessionCommitedContainer(saveInSeparateSessionOnException))
            {
                var organizationsFactory = sessionContainer.Get<IOrganizationsFactory>();
                var pfrOrganizationsFactory = sessionContainer.Get<IPfrOrganizationsFactory>();
                var organization = organizationsFactory.Create(account, organizationInformation);
                var pfrOrganizations = pfrOrganizationsFactory.Create(account, organizationInformation);
                var ns = sessionContainer.Get<INHibernateService>();
                // Both AddOrUpdate calls run inside the using block, so the container is not yet
                // disposed while the NHibernate service taken from it is in use.
                account.FnsOrganizations.AddOrUpdate(ns, account, organization);
                account.PfrOrganizations.AddOrUpdate(ns, account, pfrOrganizations);
            }
        }
    }
}
