/*
 * Builds an AUO from a circulation's account abonent and user ids plus the organization id, and
 * resolves the organization itself when the caller does not pass one.
 */
using KE.API;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class AUOFromDCExtractor : IAUOFromDCExtractor
    {
        public AUO GetAuo(IDC dc)
        {
            // The default provider throws ArgumentException when it can resolve no organization.
            return GetAuo(dc, organizationProvider.GetOrganization(dc));
        }

        public AUO GetAuo(IDC dc, IOrganization organization)
        {
            var account = dc.GetAccount();
            return new AUO(account.AbonentId, account.UserId, organization.GetOrganizationId());
        }

        private readonly IDCOrganizationProvider organizationProvider = new DCOrganizationProvider();
    }
}
