/*
 * Builds an OrganizationStatInfo from an organization's Id, in string form, and its OKPO and TOGS
 * stat requisites.
 */
using System;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using KE.API.AbonentsService.OrganizationStatInfo;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class OrganizationStatInfoCreator : IOrganizationStatInfoCreator
    {
        public OrganizationStatInfo Create(OrganizationDto org)
        {
            if (org == null)
                throw new ArgumentNullException("org");
            
            // StatRequisites is dereferenced without a check, so callers must pass only
            // organizations that have it; the stat extractor filters for this.
            return new OrganizationStatInfo(org.Id.ToString(), org.StatRequisites.Okpo, org.StatRequisites.Togs);
        }
    }
}
