/*
 * Serializer for PFROrganizationList, configured on the shared PFR report base with its document
 * name, schema file name and an optional log.
 */
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration
{
    public class OrganizationListSerializer : PfrReportDocumentSerializer<PFROrganizationList>
    {
        public OrganizationListSerializer(ILog log = null)
            : base("registrationOrganizationList", "PFRRegistrationOrganizationList.xsd", log)
        {
        }
    }
}
