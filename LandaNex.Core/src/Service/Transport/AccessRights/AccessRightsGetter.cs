/*
 * Fetches the rights a user holds for one organization from the remote API and converts them to
 * core values. The client is asked with the account key, the organization id and gfv, and the
 * returned levels go straight to the converter. Nothing is cached at this level.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.AccessRights;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights
{
    public class AccessRightsGetter : IAccessRightsGetter
    {
        public AccessRightsGetter(
            [NotNull] IAccessRightsClient accessRightsClient,
            [NotNull] IAccessRightsConverter accessRightsConverter
        )
        {
            this.accessRightsClient = accessRightsClient ?? throw new ArgumentNullException(nameof(accessRightsClient));
            this.accessRightsConverter = accessRightsConverter ?? throw new ArgumentNullException(nameof(accessRightsConverter));
        }

        /// <summary>
        /// Only account and organization are checked. Any int is accepted for gfv, including zero
        /// or a negative number.
        /// </summary>
        public AccessRight[] GetAccessRights(IAccount account, IOrganization organization, int gfv)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));

            if (organization == null)
                throw new ArgumentNullException(nameof(organization));

            // gfv is sent as its decimal text, so 3 becomes "3".
            var accessRightsDTO = accessRightsClient.GetAccessRights(account.GetAccountKey(), organization.OrganizationId, gfv.ToString());
            // A null DTO fails here with NullReferenceException. A null AccessRights list is
            // rejected by the shown converter with ArgumentNullException.
            return accessRightsConverter.ConvertFrom(accessRightsDTO.AccessRights);
        }

        private readonly IAccessRightsClient accessRightsClient;
        private readonly IAccessRightsConverter accessRightsConverter;
    }
}
