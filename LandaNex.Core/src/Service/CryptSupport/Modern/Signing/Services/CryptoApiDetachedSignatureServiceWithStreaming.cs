/*
 * Has the same contract as the byte-array detached service, but content, signature and output move
 * through streams instead of being loaded whole into memory. Signing gets a stream crypt object
 * for the parameters of the signer's certificate, writes the detached signature into a DataBuilder
 * and returns the built data as SigningResultType.Signature. Verification always uses the
 * CryptParameters.CryptoProGost2012 stream crypt object and reads content and signature from two
 * streams opened together. Failures during verification are returned in the result; missing
 * arguments throw.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public class CryptoApiDetachedSignatureServiceWithStreaming : ISignatureService
    {
        public CryptoApiDetachedSignatureServiceWithStreaming([NotNull] ICryptParametersProvider cryptParametersProvider,
                                                              [NotNull] ICryptographyServiceFactory cryptographyServiceFactory)
        {
            this.cryptParametersProvider = cryptParametersProvider ?? throw new ArgumentNullException("cryptParametersProvider");
            this.cryptographyServiceFactory = cryptographyServiceFactory ?? throw new ArgumentNullException("cryptographyServiceFactory");
        }

        public SigningResult Sign(SigningData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (data.ContentToSign == null)
                throw new ArgumentException("Необходимо указать контент, который будет подписываться", "ContentToSign");
            if (data.SignerCertificate == null)
                throw new ArgumentException("Необходимо указать сертификат, которым будет подписываться контент", "SignerCertificate");

            // A new stream crypt object is created on every call from the parameters that match
            // the signer's certificate.
            var streamCrypt = cryptographyServiceFactory.CreateCryptoApiStreamCryptFor(cryptParametersProvider.GetFor(data.SignerCertificate));
            var builder = new DataBuilder();
            // GetData is called only after both using blocks end, so the writable stream is
            // already disposed when the signature data is taken from the builder.
            using (var input = data.ContentToSign.GetStream())
            using (var stream = builder.GetWritableStream())
                streamCrypt.SignData(input, stream, data.SignerCertificate, null, false);
            var signed = builder.GetData();
            return new SigningResult
                {
                    Type = SigningResultType.Signature,
                    Content = signed
                };
        }

        public SignaturesCheckingResult CheckSignatures(SignaturesCheckingData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (data.ContentToCheck == null)
                throw new ArgumentException("Необходимо указать контент, подпись которого будет проверяться", "ContentToCheck");
            if (data.Signature == null)
                throw new ArgumentException("Необходимо указать подпись, которую будем проверять", "Signature");
            // Only the argument checks above run outside the try; a failure to open either stream,
            // or to verify, is caught below.
            try
            {
                var streamCrypt = cryptographyServiceFactory.CreateCryptoApiStreamCryptFor(CryptParameters.CryptoProGost2012);
                // The result is built inside the using blocks, so VerifySignatures has finished
                // reading both streams before they are disposed on return.
                using (var content = data.ContentToCheck.GetStream())
                using (var signature = data.Signature.GetStream())
                    return new SignaturesCheckingResult
                        {
                            ContentWithoutSignature = data.ContentToCheck,
                            Certificates = streamCrypt.VerifySignatures(content, signature)
                        };
            }
            catch (Exception e)
            {
                return new SignaturesCheckingResult
                    {
                        ContentWithoutSignature = data.ContentToCheck,
                        Exception = new SignatureException("Ошибка проверки подписи", e)
                    };
            }
        }

        private readonly ICryptParametersProvider cryptParametersProvider;
        private readonly ICryptographyServiceFactory cryptographyServiceFactory;
    }
}
