/*
 * Serializer for RegistrationRequest, configured on the shared PFR report base with its document
 * name, schema file name and an optional log.
 */
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration
{
    public class RegistrationRequestSerializer : PfrReportDocumentSerializer<RegistrationRequest>
    {
        public RegistrationRequestSerializer(ILog log = null)
            : base("registrationRequest", "PFRRegisterOrganzation.xsd", log)
        {
        }
    }
}
