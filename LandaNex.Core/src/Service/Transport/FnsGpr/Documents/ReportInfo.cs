/*
 * Serializable record holding one file name under an XML root element named Info, with a
 * DocumentSerializer subclass that passes null to its base.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.Documents
{
    public class ReportInfoDocumentSerializer : DocumentSerializer<ReportInfo>
    {
        public ReportInfoDocumentSerializer() : base(null)
        {
        }
    }

    [XmlRoot("Info")]
    public class ReportInfo
    {
        public string FileName { get; set; }
    }
}
