/*
 * Internal loader built on the V2 Transaction and Document types that takes no certificate; its
 * document predicate defaults to null.
 */
using System;

using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    internal interface IExternPackageLoaderV2
    {
        ExternPackage LoadPackage(ExternDocFlowEnum docflowType, Transaction transaction, Predicate<Document> documentFilter = null);
    }
}
