/*
 * Export content format, written in XML as original or transformed through XmlEnum.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Config
{
    public enum ContentFormats
    {
        [XmlEnum("original")]
        Original,
        [XmlEnum("transformed")]
        Transformed
    }
}
