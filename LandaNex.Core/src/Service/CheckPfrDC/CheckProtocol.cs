/*
 * XML shapes of the server's answer for one check. CheckProtocol carries the bunch it refers to,
 * the checking program type, the protocol document, warning and error counts, and an optional
 * error code with a custom message. CheckDescription names the check by type, caption and version.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    [XmlRoot("CheckProtocol")]
    public class CheckProtocol
    {
        /// <summary>
        /// CheckProtocolErrorTextCreator treats an empty BunchId as a protocol that belongs to no
        /// bunch.
        /// </summary>
        [XmlElement("BunchId")]
        public string BunchId { get; set; }

        [XmlElement("ProtocolType")]
        public string ProtocolType { get; set; }

        [XmlElement("ProtocolContentBase64", DataType = "base64Binary")]
        public byte[] ProtocolContent { get; set; }

        [XmlElement("WarningsCount")]
        public int WarningCount { get; set; }

        [XmlElement("ErrorsCount")]
        public int ErrorsCount { get; set; }

        [XmlElement("ErrorCode")]
        public string ErrorCode { get; set; }

        [XmlElement("CustomMessage")]
        public string CustomMessage { get; set; }

        [XmlElement("CheckDescription")]
        public CheckDescription CheckDescription { get; set; }

        [XmlElement("ProtocolContentType")]
        public string ProtocolContentType { get; set; }
    }
    
    [XmlRoot("CheckDescription")]
    public class CheckDescription
    {
        [XmlElement("Type")]
        public string Type;

        [XmlElement("Caption")]
        public string Caption;

        [XmlElement("Version")]
        public string Version;
    }
}
