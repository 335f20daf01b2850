/*
 * Turns an organization into six metrics variables: ID, title, INN/KPP, OKPO, FSS registration
 * number and PFR registration numbers. Both public overloads reject null and then hand off to one
 * private builder. Only the PFR overload supplies registration numbers, so a plain organization
 * always gets null for Org_PfrRegNumbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

using Reporting.Api.Models.Info.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors.Common
{
    public class OrganizationMetricsVariablesExtractor : IOrganizationMetricsVariablesExtractor
    {
        public IDictionary<string, VariableValue> ExtractFrom(IOrganization organization)
        {
            if (organization == null)
                throw new ArgumentNullException(nameof(organization));
            return Extract(organization, pfrOrganization: null);
        }

        public IDictionary<string, VariableValue> ExtractFrom(IPFROrganization organization)
        {
            if (organization == null)
                throw new ArgumentNullException(nameof(organization));
            // The same object is passed twice: as the general organization for the common fields,
            // and as the PFR organization for its registration numbers.
            return Extract(organization, pfrOrganization: organization);
        }

        private IDictionary<string, VariableValue> Extract(IOrganization organization, IPFROrganization pfrOrganization)
        {
            return new Dictionary<string, VariableValue>
            {
                {"Org_ID", organization.OrganizationId},
                {"Org_Name", organization.Title},
                {"Org_INNKPP", organization.GetInnKpp().ToString()},
                {"Org_OKPO", organization.Okpo},
                {"Org_FssRegNumber", organization.FssRegNumber},
                {"Org_PfrRegNumbers", ExtractPfrRegNumbersFrom(pfrOrganization)},
            };
        }

        /// <summary>
        /// Null or empty RegNumbers give null rather than an empty string. Otherwise the numbers
        /// are joined with a pipe, so two numbers A and B become "A|B".
        /// </summary>
        private string ExtractPfrRegNumbersFrom(IPFROrganization organization)
        {
            if (organization?.RegNumbers == null)
                return null;
            if (organization.RegNumbers.Length == 0)
                return null;
            return string.Join("|", organization.RegNumbers);
        }
    }
}
