using System;
using System.Collections.Generic;

using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternApiService
{
    /// <summary>
    /// The body of a v1 docflow sending: who sends, the package, the docflow's description and the certificates
    /// (by thumbprint) that may read it.
    /// </summary>
    public class ExternSendDocflowRequest
    {
        public Guid Abonent { get; set; }

        public Guid User { get; set; }

        public Guid Organization { get; set; }

        public ExternPackage Package { get; set; }

        public object Description { get; set; }

        public string SenderThumbprint { get; set; }

        public List<string> AdminThumbprints { get; set; }

        public List<string> GroupThumbprints { get; set; }
    }
}
