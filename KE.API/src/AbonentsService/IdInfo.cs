/*
 * Holds one id string that is read from and written to the XML attribute named id; the empty
 * constructor lets XmlSerializer create instances.
 */
using System.Xml.Serialization;

namespace KE.API.AbonentsService
{
    public class IdInfo
    {
        public IdInfo()
        {
        }

        public IdInfo(string id)
        {
            Id = id;
        }

        [XmlAttribute("id")]
        public string Id { get; set; }
    }
}
