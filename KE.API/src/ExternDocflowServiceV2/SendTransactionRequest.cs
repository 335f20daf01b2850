using System;

using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternDocflowServiceV2
{
    /// <summary>
    /// The body of a transaction sent into an existing v2 docflow.
    /// </summary>
    public class SendTransactionRequest
    {
        public Guid Abonent { get; set; }

        public Guid User { get; set; }

        public Guid Organization { get; set; }

        public ExternPackage Package { get; set; }
    }
}
