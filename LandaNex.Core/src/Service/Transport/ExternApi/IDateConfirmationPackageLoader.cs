/*
 * Loads an ExternPackage for an extern docflow using a certificate; the docflow and load services
 * are passed in with each call instead of being fixed in the contract.
 */
using JetBrains.Annotations;
using KE.API.ExternApiService;
using KE.API.TransportObjects.Docflows;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    /// <summary>
    /// The in modifier lets a loader for a general docflow type stand in where a more specific
    /// IExternDocflow type is expected.
    /// </summary>
    public interface IDateConfirmationPackageLoader<in TDocflow>
        where TDocflow : IExternDocflow
    {
        ExternPackage LoadPackage([NotNull] Certificate certificate, [NotNull] TDocflow docflow,
                                  [NotNull] IExternApiDocflowService docflowService, [NotNull] IExternApiLoadService loadContentService);
    }
}
