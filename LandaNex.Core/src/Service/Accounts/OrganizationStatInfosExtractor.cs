/*
 * Builds stat info only for organizations that carry stat requisites and returns them as a list in
 * DTO order. An account with no such organizations yields an empty list, not null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;
using KE.API.AbonentsService.OrganizationStatInfo;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class OrganizationStatInfosExtractor : IOrganizationStatInfosExtractor
    {
        private readonly IOrganizationStatInfoCreator organizationStatInfoCreator;

        public OrganizationStatInfosExtractor([NotNull] IOrganizationStatInfoCreator organizationStatInfoCreator)
        {
            if(organizationStatInfoCreator == null)
                throw new ArgumentNullException("organizationStatInfoCreator");
            this.organizationStatInfoCreator = organizationStatInfoCreator;
        }

        public IList<OrganizationStatInfo> Extract(AccountDto accountDto)
        {
            if(accountDto == null)
                throw new ArgumentNullException("accountDto");
            // The StatRequisites filter must come before Create, because the creator dereferences
            // StatRequisites directly.
            return accountDto.Organizations
                        .Where(x => x.StatRequisites != null)
                        .Select(organizationStatInfoCreator.Create)
                        .ToList();
        }
    }
}
