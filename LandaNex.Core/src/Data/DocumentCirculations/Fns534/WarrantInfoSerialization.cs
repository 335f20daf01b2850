/*
 * The XML shape of warrant information, under root WarrantInfo: the warrant flag, the warrant
 * bytes (written as base64) and an error message. WarrantInfoSerializer is a DocumentSerializer
 * fixed to this type with an optional log.
 */
using System.Xml.Serialization;
using JetBrains.Annotations;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    internal class WarrantInfoSerializer : DocumentSerializer<WarrantInfo>
    {
        public WarrantInfoSerializer(ILog log = null)
            : base(log)
        {
        }
    }

    [XmlRoot("WarrantInfo")]
    public class WarrantInfo
    {
        [XmlElement("NeedWarrantFlag")]
        public NeedWarrantFlag NeedWarrantFlag { get; set; }

        [CanBeNull]
        [XmlElement("Warrant", IsNullable = true)]
        public byte[] Warrant { get; set; }

        [CanBeNull]
        [XmlElement("ErrorMessage", IsNullable = true)]
        public string ErrorMessage { get; set; }
    }
}
