/*
 * Serializer for RegistrationResponse, configured on the shared PFR report base with its document
 * name, schema file name and an optional log.
 */
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration
{
    public class RegistrationResponseSerializer : PfrReportDocumentSerializer<RegistrationResponse>
    {
        public RegistrationResponseSerializer(ILog log = null)
            : base("registrationResponse", "PFRRegistrationOrganizationProtocol.xsd", log)
        {
        }
    }
}
