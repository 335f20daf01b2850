using System;
using System.Collections.Generic;

using KE.API.ExternDocflowServiceV2.DocflowDescriptions;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.Tools.Http.Xml;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternDocflowServiceV2
{
    /// <summary>
    /// The docflows of one kind in the Extern API v2: sending one, sending a transaction of it, reading a transaction.
    /// </summary>
    public interface IApiDocflowService<in TDescription>
        where TDescription : IDocflowDescription
    {
        Docflow SendDocflow(AUO auo, ExternPackage package, TDescription description, byte[] senderCertificate, string senderThumbprint,
                            IEnumerable<string> authoritativeThumbprints = null, IEnumerable<string> certificateThumbprints = null, Requisites requisites = null);

        Transaction SendTransaction(AUO auo, Guid docflowId, ExternPackage package);

        /// <summary>
        /// docflowType, when given, names the kind of docflow more exactly than the service does.
        /// </summary>
        Transaction GetTransaction(AUO auo, Guid docflowId, Guid transactionId, ExternDocFlowEnum? docflowType);

        Transaction GetTransaction(Link transactionLink);
    }
}
