/*
 * Builds the docflow description for a PFR report DC from the UPFR code of its PFR organization
 * and the DC's PFR registration number.
 */
using KE.API.ExternDocflowServiceV2.DocflowDescriptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class PfrReportDescriptionFactory : IDocflowDescriptionFactory<PfrReportDocflowDescription, IPFRReportDC>
    {
        public PfrReportDocflowDescription CreateDescription(IPFRReportDC dc)
        {
            return new PfrReportDocflowDescription(dc.PfrOrganization.UpfrCode, dc.PfrRegistrationNumber);
        }
    }
}
