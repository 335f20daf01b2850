/*
 * Root of the server's list of check protocols.
 */
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public class CheckProtocolCollection
    {
        public CheckProtocolCollection()
        {
            // Defaults to an empty array, so a result without protocols enumerates without a null
            // check.
            Protocols = new CheckProtocol[0];
        }

        [UsedImplicitly]
        [XmlElement("Protocols")]
        public CheckProtocol[] Protocols { get; set; }
    }
}
