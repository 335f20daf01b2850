/*
 * Verifies attached signatures, where the signed content and its signature arrive together in
 * ContentToCheck and no separate Signature is needed. The whole blob is read into memory and its
 * signatures are verified with the CryptParameters.CryptoProGost2012 crypt object. The embedded
 * message is then extracted and returned as the content without signature. Signing is not
 * supported. Failures are returned in the result, as a dedicated exception subtype when the error
 * message contains one of the listed code strings.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using SignatureException = TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Exceptions.SignatureException;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public class FssAttachedSignatureService : ISignatureService
    {
        public FssAttachedSignatureService([NotNull] ICryptographyServiceFactory cryptographyServiceFactory)
        {
            this.cryptographyServiceFactory = cryptographyServiceFactory ?? throw new ArgumentNullException("cryptographyServiceFactory");
        }

        public SigningResult Sign(SigningData data)
        {
            throw new NotSupportedException();
        }

        public SignaturesCheckingResult CheckSignatures(SignaturesCheckingData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (data.ContentToCheck == null)
                throw new ArgumentException("Необходимо указать контент, подпись которого будет проверяться", "ContentToCheck");
            try
            {
                var basicCrypt = (IBasicCrypt)cryptographyServiceFactory.CreateCryptoApiCryptFor(CryptParameters.CryptoProGost2012);
                // The same byte array feeds both verification and message extraction; if
                // verification throws, extraction is never reached.
                var attachedSignature = data.ContentToCheck.ReadAllBytes();
                var certificates = basicCrypt.VerifyAttachedSignature(attachedSignature);
                var content = basicCrypt.GetMessageFromAttachedSign(attachedSignature);
                return new SignaturesCheckingResult
                    {
                        ContentWithoutSignature = new MemoryData(content),
                        Certificates = certificates
                    };
            }
            catch (Exception exception)
            {
                // Only the outer exception's Message is searched, not its inner exceptions. For
                // example, a message containing "-2146881269" yields
                // EmptyAsnContainerSignatureException, and any other message yields the plain
                // SignatureException.
                SignatureException exceptionToThrow = CryptoProEmptyAsnContainerCodes.Any(code => exception.Message.Contains(code))
                                                          ? new EmptyAsnContainerSignatureException("На проверку присоединенной подписи был получен пустой контейнер", exception)
                                                          : new SignatureException("Ошибка проверки подписи", exception);
                return new SignaturesCheckingResult
                    {
                        ContentWithoutSignature = data.ContentToCheck,
                        Exception = exceptionToThrow
                    };
            }
        }

        /// <summary>
        /// A new array is built on every read of this property.
        /// </summary>
        private string[] CryptoProEmptyAsnContainerCodes
        {
            get
            {
                return new[]
                    {
                        "-2146885628",
                        "-2146881269",
                    };
            }
        }

        private readonly ICryptographyServiceFactory cryptographyServiceFactory;
    }

    /// <summary>
    /// Derives from SignatureException, so code handling the general type still receives it and can
    /// also test for this case on its own.
    /// </summary>
    public class EmptyAsnContainerSignatureException : SignatureException
    {
        public EmptyAsnContainerSignatureException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
