/*
 * An XmlSerializer model of a request acknowledgement, with a root element named
 * requestAcknowledgement and four child elements.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    /// <summary>
    /// Класс для сериализации/десериализации документа FnsIonRequestAcknowledgement
    /// </summary>
    [XmlRoot(ElementName = "requestAcknowledgement")]
    public class FnsIonRequestAcknowledgement
    {
        [XmlElement("receiptDateTime")]
        public System.DateTime ReceiptDateTime { get; set; }

        /// <summary>
        /// The string elements default to empty, so an absent element deserializes as an empty
        /// string rather than null.
        /// </summary>
        [XmlElement("fileName")]
        public string FileName { get; set; } = string.Empty;
        
        [XmlElement("fromOrganization")]
        public string FromOrganization { get; set; } = string.Empty;
        
        [XmlElement("toInspection")]
        public string ToInspection { get; set; } = string.Empty;
    }
}
