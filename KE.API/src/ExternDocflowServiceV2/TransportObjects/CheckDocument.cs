using System;
using System.Collections.Generic;

using KE.API.Tools.Http.Xml;
using KE.API.TransportObjects;

namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// A checked document: its content (by link; the check may have amended it) and protocols.
    /// </summary>
    public class CheckDocument
    {
        public Guid Id { get; set; }

        public string Type { get; set; }

        public string Filename { get; set; }

        public ExternCompressionEnum CompressionType { get; set; }

        public Link ContentLink { get; set; }

        public List<CheckProtocol> Protocols { get; set; } = new List<CheckProtocol>();
    }
}
