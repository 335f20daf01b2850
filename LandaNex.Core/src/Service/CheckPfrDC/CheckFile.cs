/*
 * XML-serializable description of one bunch file: its id, file name and form name as attributes,
 * and its bytes as base64 element text.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public class CheckFile
    {
        [XmlAttribute("Id")]
        public string Id { get; set; }

        [XmlText(DataType = "base64Binary")]
        public byte[] Content { get; set; }

        [XmlAttribute("FileName")]
        public string FileName { get; set; }

        [XmlAttribute("FormName")]
        public string FormName { get; set; }
    }
}
