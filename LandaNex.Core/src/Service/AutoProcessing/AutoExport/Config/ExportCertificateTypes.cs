/*
 * Certificate kinds an export can refer to; XmlEnum sets each member's name in XML, and None, as
 * member zero, is the enum's default value.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Config
{
    public enum ExportCertificateTypes
    {
        [XmlEnum("none")]
        None,

        [XmlEnum("chief")]
        Chief,

        [XmlEnum("inspection")]
        Inspection,

        [XmlEnum("organization")]
        Organization,

        [XmlEnum("pfrRepresentative")]
        PfrRepresentative,

        [XmlEnum("pfrBookkeeper")]
        PfrBookkeeper,

        [XmlEnum("provider")]
        Provider,
    }
}
