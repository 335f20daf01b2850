/*
 * Sets up the extern API document receiver for FNS 534 submission circulations with a fixed
 * cryptography setup. It has no members of its own, so all receiving behaviour comes from the base
 * class. This class only chooses what goes into it.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Documents;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public class Fns534SubmissionDocumentReceiver : ExternApiDocumentReceiver<IFns534SubmissionDC>,
		                                    IFns534SubmissionDocumentReceiver
    {
        /// <summary>
        /// The base is given a DataCrypt over a CryptoApi crypt created from the old crypt service,
        /// and the common signature checker. It also gets a crypt service made by the factory with
        /// false, and the CryptoApi cryptography type. Both crypts are built here, once per
        /// receiver instance.
        /// </summary>
        public Fns534SubmissionDocumentReceiver([NotNull] IFns534SubmissionDCManager dcManager,
                                                [NotNull] ICryptServiceOld cryptService,
                                                [NotNull] ICertificateManager certificateManager,
                                                [NotNull] ISignaturesManager signaturesManager,
                                                [NotNull] IDocumentExporter documentExporter,
                                                [NotNull] ICryptServiceFactory cryptServiceFactory,
                                                [NotNull] IMediaTypeToContentTypesConverter contentTypesConverter)
            : base(dcManager,
                   new DataCrypt(cryptService.CreateCrypt(TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography.CryptographyTypes.CryptoApi), false), certificateManager,
                   signaturesManager,
                   SignatureTypeChecker.CreateCommon(),
                   documentExporter,
                   cryptServiceFactory.Create(false),
                   LandaNexCryptographyType.CryptoApi,
                   contentTypesConverter)
        {
        }
    }
}
