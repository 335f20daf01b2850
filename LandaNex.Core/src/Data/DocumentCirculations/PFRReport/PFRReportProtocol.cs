/*
 * XML model of a report protocol that holds its send time, a result flag, a receipt
 * acknowledgement and an optional list of attachments.
 */
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Xml.Serialization;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    [XmlRoot("протокол")]
    public class PFRReportProtocol
    {
        [XmlIgnore]
        public System.DateTime SendDateTime { get; private set; }

        [UsedImplicitly]
        [XmlElement("датаВремяОтправки")]
        public string SendDateTimeString
        {
            // The value is written without fractional seconds or offset but read through
            // SoapDateTime.Parse, which accepts the XSD dateTime form, so a value read with
            // fractions or an offset is written back without them.
            get { return DateTimeFormats.ToString(SendDateTime, "yyyy-MM-ddTHH:mm:ss"); }
            set { SendDateTime = SoapDateTime.Parse(value); }
        }

        [UsedImplicitly]
        [XmlElement("являетсяПоложительным")]
        public bool IsAffirmative { get; set; }

        [UsedImplicitly]
        [XmlElement("подтверждениеПолучения")]
        public PFRReportAcknowledgement Acknowledgement { get; set; }

        [UsedImplicitly]
        [XmlArray("описаниеПриложений")]
        [XmlArrayItem("приложение")]
        [CanBeNull]
        public NamedDocument[] Attachments { get; set; }
    }
}
