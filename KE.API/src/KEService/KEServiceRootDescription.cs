using System.Xml.Serialization;

using KE.API.Tools.Http.Xml;

namespace KE.API.KEService
{
    /// <summary>
    /// The root description of a server: the version of its services and links to them by relation.
    /// </summary>
    [XmlRoot("service")]
    public class KEServiceRootDescription : XmlServiceDescription
    {
        [XmlAttribute("version")]
        public string Version { get; set; }
    }
}
