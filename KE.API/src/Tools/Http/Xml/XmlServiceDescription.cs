using System.Xml.Serialization;

namespace KE.API.Tools.Http.Xml
{
    /// <summary>
    /// Base of the XML service descriptions: the link elements under the root.
    /// </summary>
    public class XmlServiceDescription : IXmlServiceDescription
    {
        [XmlElement("link")]
        public Link[] Links { get; set; }

        public Link FindLink(string relation, bool strict = true)
        {
            return Links.FindLink(relation, strict);
        }

        public string GetLinkHref(string relation)
        {
            return Links.GetLink(relation).HRef;
        }
    }
}
