/*
 * A stat-report variant of the extern API document receiver. It fixes the crypto setup to
 * CryptoApi and uses the common signature-type checker, and otherwise passes its dependencies to
 * the base class unchanged.
 */
using System;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat
{
	[System.Obsolete("This used by DC.API V1 mechanism. Only for StatReportTransactionsReceiving_Test")]
	public class StatReportDocumentReceiver : ExternApiDocumentReceiver<IStatReportDC>, IStatReportDocumentReceiver
    {
        /// <summary>
        /// Only cryptService and cryptServiceFactory are called here, to build a CryptoApi
        /// DataCrypt and a crypt service. Both are dereferenced before the base constructor runs,
        /// so a null in either fails with a NullReferenceException here.
        /// </summary>
        public StatReportDocumentReceiver(
            [NotNull] IDCManager dcManager,
            [NotNull] ICryptServiceOld cryptService,
            [NotNull] ICertificateManager certificateManager,
            [NotNull] ISignaturesManager signaturesManager,
            [NotNull] IDocumentExporter documentExporter,
            [NotNull] ICryptServiceFactory cryptServiceFactory,
            [NotNull] IMediaTypeToContentTypesConverter contentTypesConverter
            )
            : base(dcManager,
                new DataCrypt(cryptService.CreateCrypt(CryptographyTypes.CryptoApi), false),
                certificateManager,
                signaturesManager,
                SignatureTypeChecker.CreateCommon(),
                documentExporter,
                cryptServiceFactory.Create(false),
                LandaNexCryptographyType.CryptoApi,
                contentTypesConverter
            )
        {
        }
    }
}
