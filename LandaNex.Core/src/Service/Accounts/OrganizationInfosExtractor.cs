/*
 * Turns every organization in an account DTO into an OrganizationInfo by passing each
 * organization, together with the whole account DTO, to the creator. Unlike the stat and PFR
 * extractors it filters nothing, so the result has exactly one entry per organization, in DTO
 * order.
 */
using System;
using System.Collections.Generic;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;
using KE.API.AbonentsService.Organizatons;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class OrganizationInfosExtractor : IOrganizationInfosExtractor
    {
        private readonly IOrganizationInfoCreator organizationInfoCreator;

        public OrganizationInfosExtractor([NotNull] IOrganizationInfoCreator organizationInfoCreator)
        {
            if(organizationInfoCreator == null)
                throw new ArgumentNullException("organizationInfoCreator");
            this.organizationInfoCreator = organizationInfoCreator;
        }

        public IList<OrganizationInfo> Extract(AccountDto accountDto)
        {
            if(accountDto == null)
                throw new ArgumentNullException("accountDto");

            // Capacity equals the organization count since no organization is skipped.
            var result = new List<OrganizationInfo>(accountDto.Organizations.Length);
            foreach (var orgDto in accountDto.Organizations)
            {
                result.Add(organizationInfoCreator.Create(orgDto, accountDto));
            }

            return result;
        }
    }
}
