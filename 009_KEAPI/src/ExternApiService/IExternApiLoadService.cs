using System;

using KE.API.Tools.Http.Xml;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.ExternApiService
{
    /// <summary>
    /// Loads the documents of a transaction, with their contents and signatures, as a transport package.
    /// </summary>
    public interface IExternApiLoadService
    {
        ExternPackage LoadPackage(ExternDocFlowEnum docflowType, ExternTransaction transaction, Predicate<ExternDocument> documentFilter = null);

        IDataWithSize LoadContent(Link contentLink);
    }
}
