/*
 * Configures the generic Extern API document receiver for FSS document circulations with fixed
 * CryptoApi settings and adds no behavior of its own. The constructor builds a DataCrypt from the
 * old crypt service's CryptoApi crypt, a common signature type checker, and a new crypt service
 * from the factory. It then hands these, with the other dependencies, to the base class, which
 * does all the receiving.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fss
{
    public class Fss4ReportDocumentReceiver : ExternApiDocumentReceiver<IFssDC>, IFss4ReportDocumentReceiver
    {
        public Fss4ReportDocumentReceiver([NotNull] IDCManager dcManager,
                                          [NotNull] ICryptServiceOld cryptService,
                                          [NotNull] ICertificateManager certificateManager,
                                          [NotNull] ISignaturesManager signaturesManager,
                                          [NotNull] IDocumentExporter documentExporter, [NotNull] ICryptServiceFactory cryptServiceFactory, [NotNull] IMediaTypeToContentTypesConverter contentTypesConverter)
            : base(dcManager,
                   new DataCrypt(cryptService.CreateCrypt(CryptographyTypes.CryptoApi), false),
                   certificateManager,
                   signaturesManager,
                   SignatureTypeChecker.CreateCommon(),
                   documentExporter, cryptServiceFactory.Create(false), LandaNexCryptographyType.CryptoApi, contentTypesConverter)
        {
        }
    }
}
