/*
 * Produces organization variables for a DC that exposes a PFR organization, handing the work to
 * the injected organization extractor. DCs without that provider interface, or with a null
 * organization, yield null.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors.Common;

using Reporting.Api.Models.Info.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors
{
    public class PfrOrganizationMetricsVariablesExtractor : IMetricsVariablesExtractor
    {
        public PfrOrganizationMetricsVariablesExtractor([NotNull]IOrganizationMetricsVariablesExtractor organizationMetricsVariablesExtractor)
        {
            this.organizationMetricsVariablesExtractor = organizationMetricsVariablesExtractor ?? throw new ArgumentNullException(nameof(organizationMetricsVariablesExtractor));
        }

        public IDictionary<string, VariableValue> Extract(IDC dc)
        {
            var organization = (dc as IPfrSubjectsProvider)?.PfrOrganization;
            if (organization == null)
                return null;
            // Because organization is typed as IPFROrganization, the PFR-specific overload is
            // chosen at compile time, and it fills the registration numbers.
            return organizationMetricsVariablesExtractor.ExtractFrom(organization);
        }

        private readonly IOrganizationMetricsVariablesExtractor organizationMetricsVariablesExtractor;
    }
}
