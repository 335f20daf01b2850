/*
 * Configures the generic extern-API document receiver for Fns534 document circulations and adds no
 * behaviour of its own; all receiving logic sits in the ExternApiDocumentReceiver base.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base
{
    public class Fns534DocumentReceiver : ExternApiDocumentReceiver<IFns534DC>, IFns534DocumentReceiver
    {
        /// <summary>
        /// Sets CryptoApi in two places, the DataCrypt built from cryptService and the
        /// LandaNexCryptographyType argument, uses the common signature type checker, and passes
        /// the remaining services through unchanged.
        /// </summary>
        public Fns534DocumentReceiver([NotNull] IDCManager dcManager, [NotNull] ICryptServiceOld cryptService, [NotNull] ICertificateManager certificateManager, 
                                        [NotNull] ISignaturesManager signaturesManager, [NotNull] IDocumentExporter documentExporter,
                                        [NotNull] ICryptServiceFactory cryptServiceFactory,
                                        [NotNull] IMediaTypeToContentTypesConverter contentTypesConverter)
            : base(dcManager, new DataCrypt(cryptService.CreateCrypt(CryptographyTypes.CryptoApi), true), certificateManager, signaturesManager, SignatureTypeChecker.CreateCommon(), 
                documentExporter, cryptServiceFactory.Create(true), LandaNexCryptographyType.CryptoApi, contentTypesConverter)
        {
        }
    }
}
