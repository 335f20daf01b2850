/*
 * Carries the account ids, the transport package, the kind's description and the sender's
 * certificate data of a new docflow, serialized to JSON.
 */
using System;
using System.Collections.Generic;

using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternDocflowServiceV2
{
    /// <summary>
    /// The body of a v2 docflow sending.
    /// </summary>
    public class SendDocflowRequest
    {
        public Guid Abonent { get; set; }

        public Guid User { get; set; }

        public Guid Organization { get; set; }

        public ExternPackage Package { get; set; }

        /// <summary>
        /// Typed as object so that a description of any kind is written with its own fields, since
        /// Newtonsoft.Json serializes the runtime type.
        /// </summary>
        public object Description { get; set; }

        public byte[] SenderCertificate { get; set; }

        public string SenderThumbprint { get; set; }

        public List<string> AuthoritativeThumbprints { get; set; }

        public List<string> CertificateThumbprints { get; set; }

        public Requisites Requisites { get; set; }
    }
}
