/*
 * Creates and verifies detached signatures by loading the whole content into memory and passing
 * byte arrays to a crypt object obtained from the factory. Signing takes crypt parameters from the
 * signer's certificate through the parameters provider. Verification always asks the factory for
 * CryptParameters.CryptoProGost2012, whatever certificate signed the data. The signature is
 * returned apart from the content as SigningResultType.Signature, so a later check needs both the
 * original content and that signature. Verification failures come back inside the result; only
 * missing arguments throw.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public class CryptoApiDetachedSignatureService : ISignatureService
    {
        /// <summary>
        /// Both dependencies are required; a null one throws at construction rather than on first
        /// use.
        /// </summary>
        public CryptoApiDetachedSignatureService([NotNull] ICryptParametersProvider cryptParametersProvider,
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

            // Crypt parameters are looked up on each call from the signer's certificate, and a new
            // crypt object is created for every call.
            var cryptParameters = cryptParametersProvider.GetFor(data.SignerCertificate);
            var cryptographyService = (TelnoVik.GARLENOR.Cryptography.IBasicCrypt)cryptographyServiceFactory.CreateCryptoApiCryptFor(cryptParameters);
            // ReadAllBytes buffers the entire content, so memory use grows with the content size.
            var signed = cryptographyService.SignData(data.ContentToSign.ReadAllBytes(), data.SignerCertificate);
            return new SigningResult
                {
                    Type = SigningResultType.Signature,
                    Content = new MemoryData(signed)
                };
        }

        public SignaturesCheckingResult CheckSignatures(SignaturesCheckingData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            // These checks run before the try, so argument errors are thrown to the caller rather
            // than reported in the result.
            if (data.ContentToCheck == null)
                throw new ArgumentException("Необходимо указать контент, подпись которого будет проверяться", "ContentToCheck");
            if (data.Signature == null)
                throw new ArgumentException("Необходимо указать подпись, которую будем проверять", "Signature");

            try
            {
                // Everything from creating the crypt object to verification sits inside the try,
                // so any failure there becomes a result with Exception set and Certificates left
                // at its empty default.
                var cryptographyService = (TelnoVik.GARLENOR.Cryptography.IBasicCrypt)cryptographyServiceFactory.CreateCryptoApiCryptFor(CryptParameters.CryptoProGost2012);
                var certificates = cryptographyService.VerifySignatures(data.ContentToCheck.ReadAllBytes(), data.Signature.ReadAllBytes());
                return new SignaturesCheckingResult
                    {
                        ContentWithoutSignature = data.ContentToCheck,
                        Certificates = certificates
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
