using System;
using System.Collections.Generic;

using KE.API.Tools.Http.Xml;
using KE.API.TransportObjects;

namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// A document of a v2 transaction; its content (and, once sent, its decrypted content) is loaded by link.
    /// </summary>
    public class Document
    {
        public Guid Id { get; set; }

        public string Type { get; set; }

        public string Filename { get; set; }

        public string ContentType { get; set; }

        public bool Encrypted { get; set; }

        public ExternCompressionEnum Compression { get; set; }

        public Link ContentLink { get; set; }

        public Link DecryptedContentLink { get; set; }

        public List<Signature> Signatures { get; set; } = new List<Signature>();
    }
}
