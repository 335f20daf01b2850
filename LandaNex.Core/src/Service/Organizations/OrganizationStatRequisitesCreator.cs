/*
 * Maps an organization transfer object's statistics requisites to the API's
 * OrganizationStatRequisites, copying Okpo and Togs.
 */
using System;
using JetBrains.Annotations;
using KE.API.AbonentsService.Organizatons;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations
{
    public class OrganizationStatRequisitesCreator : IOrganizationStatRequisitesCreator
    {
        public OrganizationStatRequisites CreateOrDefault(OrganizationDto organizationDto)
        {
            // A null organization is a caller error and throws.
            if(organizationDto == null)
                throw new ArgumentNullException(nameof(organizationDto));
            // Missing requisites are a normal case and give null rather than an object with empty
            // fields.
            if(organizationDto.StatRequisites == null)
                return null;
            return new OrganizationStatRequisites
                {
                    Okpo = organizationDto.StatRequisites.Okpo,
                    Togs = organizationDto.StatRequisites.Togs
                };
        }
    }
}
