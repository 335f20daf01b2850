/*
 * Builds the variable sets attached to web editor metrics events. Common variables identify the
 * event, account, organization, circulation, its main document and form. Click variables add
 * statuses for two report circulation kinds. Missing data does not fail these calls: absent values
 * become Unknown, and values that do not apply become None.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Metrics
{
    public class LandaNexWebEditorMetricsVariablesExtractor : IKELiteWebEditorMetricsVariablesExtractor
    {
        public LandaNexWebEditorMetricsVariablesExtractor(
            [NotNull] IDCOrganizationProvider dcOrganizationProvider,
            [NotNull] IGfvGetter gfvGetter,
            [NotNull] IFormNameExtractor formNameExtractor)
        {
            this.dcOrganizationProvider = dcOrganizationProvider ?? throw new ArgumentNullException(nameof(dcOrganizationProvider));
            this.gfvGetter = gfvGetter ?? throw new ArgumentNullException(nameof(gfvGetter));
            this.formNameExtractor = formNameExtractor ?? throw new ArgumentNullException(nameof(formNameExtractor));
        }

        [NotNull]
        public IDictionary<string, VariableValue> ExtractCommonVariables(Guid eventId, [NotNull] IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Only circulations with a main document provide one; for others DocumentId and GFV
            // are Unknown and the GFV getter is not called.
            var document = (dc as IDCWithMainDocument)?.MainDocument;

            // Example: a circulation with no account and no main document gives Unknown for
            // Account, DocumentId and GFV, and a null form name from the extractor gives FormName
            // None.
            return new Dictionary<string, VariableValue>
            {
                {"EventId", eventId},
                {"Account", dc.Account?.GetAccountKey().ToString() ?? Unknown},
                {"OrganizationId", dcOrganizationProvider.FindOrganization(dc)?.OrganizationId.ToString() ?? Unknown},
                {"DCType", dc.DCType.ToString()},
                {"DCId", dc.Id},
                {"DocumentId", document?.Id.ToString() ?? Unknown},
                {"GFV", document != null ? gfvGetter.GetFor(document).ToString() : Unknown},
                {"FormName", formNameExtractor.Extract(dc) ?? None},
            };
        }

        [NotNull]
        public IDictionary<string, VariableValue> ExtractClickOnTheLinkEventVariables([NotNull] IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));

            var eventVariables = new Dictionary<string, VariableValue>();
            // Any other circulation type gets an empty dictionary, and if a circulation implements
            // both interfaces the first case wins.
            switch(dc)
            {
            case IFns534ReportDC fns534ReportDC:
                eventVariables["Status"] = fns534ReportDC.Fns534Status.ToString();
                eventVariables["ReportCheckStatus"] = GetCheckStatusFor(fns534ReportDC.ProviderProtocol);
                eventVariables["WarrantCheckStatus"] = GetCheckStatusFor(fns534ReportDC.WarrantProviderProtocol);
                break;
            case IStatReportDC statReportDC:
                eventVariables["Status"] = statReportDC.Status.ToString();
                eventVariables["ReportCheckStatus"] = GetCheckStatusFor(statReportDC.ProviderProtocol);
                // IStatReportDC circulations have no warrant protocol here, so this key is always
                // None for them.
                eventVariables["WarrantCheckStatus"] = None;
                break;
            }

            return eventVariables;
        }

        [NotNull]
        private string GetCheckStatusFor([CanBeNull] IProviderProtocol providerProtocol)
        {
            // A null protocol gives None instead of throwing, so both report kinds still yield a
            // check status value.
            if(providerProtocol == null)
                return None;

            return providerProtocol.CheckResult.ToString();
        }

        private readonly IDCOrganizationProvider dcOrganizationProvider;
        private readonly IGfvGetter gfvGetter;
        private readonly IFormNameExtractor formNameExtractor;

        private const string Unknown = "Unknown";
        private const string None = "None";
    }
}
