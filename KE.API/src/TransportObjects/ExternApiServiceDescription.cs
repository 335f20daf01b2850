using System.Xml.Serialization;

using KE.API.Tools.Http.Xml;

namespace KE.API.TransportObjects
{
    /// <summary>
    /// The description of the Extern API v1: links to its parts (docflows, news) by relation.
    /// </summary>
    [XmlRoot("service")]
    public class ExternApiServiceDescription : XmlServiceDescription
    {
    }
}
