/*
 * Builds the non-null V2 document description for one SFR report document.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.DocumentDescriptions;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr
{
    public interface ISfrReportDocumentDescriptionBuilder
    {
        [NotNull]
        SfrReportDocumentDescription BuildFor([NotNull] ISfrReportDocument bunchDocument);
    }
}
