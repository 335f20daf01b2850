/*
 * Builds the SFR report document description, which carries only the document's Gfv, with no
 * correction type or reporting period.
 */
using KE.API.ExternDocflowServiceV2.DocumentDescriptions;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr
{
    public class SfrReportDocumentDescriptionBuilder : ISfrReportDocumentDescriptionBuilder
    {
        public SfrReportDocumentDescription BuildFor(ISfrReportDocument bunchDocument)
        {
            return new SfrReportDocumentDescription
                       {
                           Gfv = bunchDocument.Gfv,
                       };
        }
    }
}
