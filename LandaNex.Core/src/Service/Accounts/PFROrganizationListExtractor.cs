/*
 * Collects the PFR organization models for an account: organizations without PFR requisites are
 * skipped, each remaining one goes through the creator, and the array is wrapped in a
 * PFROrganizationList.
 */
using System;
using System.Linq;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class PFROrganizationListExtractor : IPFROrganizationListExtractor
    {
        private readonly IPFROrganizationCreator pfrOrganizationCreator;

        public PFROrganizationListExtractor([NotNull] IPFROrganizationCreator pfrOrganizationCreator)
        {
            if(pfrOrganizationCreator == null)
                throw new ArgumentNullException("pfrOrganizationCreator");
            this.pfrOrganizationCreator = pfrOrganizationCreator;
        }

        public PFROrganizationList Extract(AccountDto accountDto)
        {
            if(accountDto == null)
                throw new ArgumentNullException("accountDto");      

            // The PfrRequisites filter has to precede Create, because the creator reads
            // PfrRequisites without a null check. The array may be empty but is never null.
            var organizations = accountDto.Organizations
                                        .Where(x => x.PfrRequisites != null)
                                        .Select(pfrOrganizationCreator.Create)
                                        .ToArray();
            
            return new PFROrganizationList
            {
                Organizations = organizations
            };
        }
    }
}
