/*
 * Serializer for PFRReportProtocol, configured with the name "protocol" and the
 * PFRReportProtocol.xsd schema.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    internal class PFRReportProtocolSerializer : PfrReportDocumentSerializer<PFRReportProtocol>
    {
        public PFRReportProtocolSerializer()
            : base("protocol", "PFRReportProtocol.xsd", null)
        {
        }
    }
}
