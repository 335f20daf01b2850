using System;

using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternApiService
{
    /// <summary>
    /// Makes a transport package of a transaction's documents with their contents and signatures.
    /// </summary>
    public interface IExternApiLoadService
    {
        ExternPackage LoadPackage(ExternDocFlowEnum docflowType, ExternTransaction transaction, Predicate<ExternDocument> documentFilter = null);
    }
}
