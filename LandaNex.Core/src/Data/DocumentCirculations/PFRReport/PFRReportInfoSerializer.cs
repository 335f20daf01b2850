/*
 * Serializer for PFRReportInfo, configured with the name "info" and the PFRReportInfo.xsd schema.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    internal class PFRReportInfoSerializer : PfrReportDocumentSerializer<PFRReportInfo>
    {
        public PFRReportInfoSerializer()
            : base("info", "PFRReportInfo.xsd", null)
        {
        }
    }
}
