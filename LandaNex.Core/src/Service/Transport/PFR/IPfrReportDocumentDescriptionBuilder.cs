/*
 * Builds the V2 document description for one PFR bunch document; both the input and the result are
 * non-null.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.DocumentDescriptions;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR
{
    public interface IPfrReportDocumentDescriptionBuilder
    {
        [NotNull]
        PfrReportDocumentDescription BuildFor([NotNull] IPFRBunchDocument bunchDocument);
    }
}
