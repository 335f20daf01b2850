/*
 * Maps the XML root element протокол and its child element являетсяПоложительным onto the
 * affirmative flag.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools.PfrProtocolParser
{
    [XmlRoot("протокол")]
    public class PfrReportDCProtocol
    {
        [XmlElement("являетсяПоложительным")]
        public bool IsAffirmative { get; set; }
    }
}
