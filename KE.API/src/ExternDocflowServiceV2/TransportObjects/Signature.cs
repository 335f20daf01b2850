using KE.API.Tools.Http.Xml;
using KE.API.TransportObjects;

namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// A signature of a v2 document; its content is loaded by link.
    /// </summary>
    public class Signature
    {
        public ExternSignerEnum Signer { get; set; }

        public Link ContentLink { get; set; }
    }
}
