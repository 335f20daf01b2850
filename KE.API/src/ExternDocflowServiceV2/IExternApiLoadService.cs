using System;

using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.Tools.Http.Xml;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.ExternDocflowServiceV2
{
    /// <summary>
    /// Loads the documents of a v2 transaction, with their contents and signatures, as a transport package.
    /// </summary>
    public interface IExternApiLoadService
    {
        ExternPackage LoadPackage(ExternDocFlowEnum docflowType, Transaction transaction, Predicate<Document> documentFilter = null);

        /// <summary>
        /// The content at the link; for a generate-transaction link (generated true) the content the server generated
        /// for that transaction.
        /// </summary>
        IDataWithSize LoadContent(Link link, bool generated = false);
    }
}
