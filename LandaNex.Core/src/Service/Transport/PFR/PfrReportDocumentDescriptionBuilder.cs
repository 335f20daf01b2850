/*
 * Builds the PFR report document description sent with a package from a bunch document. It copies
 * Gfv, formats the reporting period bounds for the DC API, and resolves the correction type
 * through the injected converter. The form type takes priority over the correction type unless it
 * holds the "Не указан" marker. Because the converter maps any unknown or null name to the initial
 * type, the description always carries a valid correction type URN.
 */
using System;

using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.DocumentDescriptions;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR
{
    public class PfrReportDocumentDescriptionBuilder : IPfrReportDocumentDescriptionBuilder
    {
        public PfrReportDocumentDescriptionBuilder(
            [NotNull] IPFRCorrectionTypeConverter correctionTypeConverter)
        {
            this.correctionTypeConverter = correctionTypeConverter ?? throw new ArgumentNullException(nameof(correctionTypeConverter));
        }

        public PfrReportDocumentDescription BuildFor(IPFRBunchDocument bunchDocument)
        {
            var reportingPeriod = bunchDocument.ReportingPeriod;
            // With no reporting period, both bounds stay null rather than throwing.
            var periodBegin = reportingPeriod?.Begin.ToDcApiPfrFormat();
            var periodEnd = reportingPeriod?.End.ToDcApiPfrFormat();

            // The marker test ignores case, but the converter lookup does not. For example,
            // FormType "Корректирующая" yields the corrective URN. FormType "не указан" with
            // CorrectionType null falls back to the initial URN. FormType "корректирующая" in
            // lower case also falls back to initial.
            string correctionTypeName = string.Equals(bunchDocument.FormType, "Не указан", StringComparison.InvariantCultureIgnoreCase)
                                            ? bunchDocument.CorrectionType
                                            : bunchDocument.FormType;

            var pfrReportDocumentDescription = new PfrReportDocumentDescription
                                                   {
                                                       Gfv = bunchDocument.Gfv,
                                                       CorrectionType = correctionTypeConverter.ToDcApiCorrectionType(correctionTypeName),
                                                       PeriodBegin = periodBegin,
                                                       PeriodEnd = periodEnd,
                                                   };
            return pfrReportDocumentDescription;
        }

        private readonly IPFRCorrectionTypeConverter correctionTypeConverter;
    }
}
