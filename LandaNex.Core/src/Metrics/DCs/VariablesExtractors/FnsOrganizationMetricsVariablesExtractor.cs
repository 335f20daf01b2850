/*
 * Supplies organization variables for DCs that expose an inspection organization, handing the
 * actual extraction to the injected organization extractor.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors.Common;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors
{
    public class FnsOrganizationMetricsVariablesExtractor : IMetricsVariablesExtractor
    {
        public FnsOrganizationMetricsVariablesExtractor([NotNull] IOrganizationMetricsVariablesExtractor organizationMetricsVariablesExtractor)
        {
            this.organizationMetricsVariablesExtractor = organizationMetricsVariablesExtractor ?? throw new ArgumentNullException(nameof(organizationMetricsVariablesExtractor));
        }

        public IDictionary<string, VariableValue> Extract(IDC dc)
        {
            // A DC that does not implement IOrganizationInspectionSubjectsProvider, or has no
            // organization, yields null rather than an empty dictionary, and the delegate is not
            // called.
            var subjectsProvider = dc as IOrganizationInspectionSubjectsProvider;
            var organization = subjectsProvider?.Organization;
            if (organization == null)
                return null;
            
            // Whatever the delegate returns, including null, is passed on unchanged.
            return organizationMetricsVariablesExtractor.ExtractFrom(organization);
        }

        [NotNull] private readonly IOrganizationMetricsVariablesExtractor organizationMetricsVariablesExtractor;
    }
}
