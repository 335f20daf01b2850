/*
 * Builds a map from organization Id to SFR requisites for organizations that have them, rebuilding
 * each signing certificate from raw data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class OrganizationsSfrRequisitesExtractor : IOrganizationsSfrRequisitesExtractor
    {
        public IDictionary<Guid, OrganizationSfrRequisites> Extract(AccountDto accountDtoWithOrgs)
        {
            if (accountDtoWithOrgs == null)
                throw new ArgumentNullException("accountDtoWithOrgs");

            // Duplicate organization Ids make ToDictionary throw; a null SignCertificate yields an
            // entry with a null SfrCertificate rather than no entry.
            return accountDtoWithOrgs.Organizations
                .Where(org => org.SfrRequisites != null)
                .ToDictionary(org => org.Id,
                              org => new OrganizationSfrRequisites
                              {
                                  SfrCertificate = org.SfrRequisites.SignCertificate == null ? null : new Certificate(org.SfrRequisites.SignCertificate.RawData)
                              });
        }
    }
}
