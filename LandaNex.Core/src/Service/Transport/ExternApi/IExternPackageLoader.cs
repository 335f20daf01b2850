/*
 * Loads an ExternPackage for a docflow type and transaction with a certificate; an optional
 * document predicate, null by default, is passed for filtering documents.
 */
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Cryptography;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    public interface IExternPackageLoader
    {
        ExternPackage LoadPackage(ExternDocFlowEnum docflowType, ExternTransaction transaction, Certificate certificate, Predicate<ExternDocument> documentFilter = null);
    }
}
