/*
 * Wraps an array of registration protocols; the Deserializable attribute lets
 * ObjectSerializer.DeserializeXml accept this type when the root element's objectType attribute
 * names it.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.ClientsRegistration
{
    [Deserializable]
    public class RegistrationProtocolSet
    {
        public RegistrationProtocolSet(RegistrationProtocol[] protocols) : this()
        {
            items = protocols;
        }

        private RegistrationProtocolSet()
        {
        }

        public RegistrationProtocol[] Items
        {
            get { return items; }
        }

        private RegistrationProtocol[] items;
    }
}
