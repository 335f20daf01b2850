/*
 * Builds a map from organization Id to its FSS requisites, covering only organizations that have
 * FSS requisites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class OrganizationsFssRequisitesExtractor : IOrganizationsFssRequisitesExtractor
    {
        public IDictionary<Guid, OrganizationFssRequisites> Extract(AccountDto accountDtoWithOrgs)
        {
            if (accountDtoWithOrgs == null)
                throw new ArgumentNullException("accountDtoWithOrgs");
            
            // ToDictionary throws ArgumentException if two organizations share an Id. Each signing
            // certificate is rebuilt as a new Certificate from its RawData, and a missing one
            // stays null while the registration number is still kept.
            return accountDtoWithOrgs.Organizations
                                    .Where(org => org.FssRequisites != null)
                                    .ToDictionary(org => org.Id, 
                                                  org => new OrganizationFssRequisites
                                                    {
                                                        RegistrationNumber = org.FssRequisites.RegistrationNumber,
                                                        FssCertificate = org.FssRequisites.SignCertificate == null ? null : new Certificate(org.FssRequisites.SignCertificate.RawData)
                                                    });
        }
    }
}
