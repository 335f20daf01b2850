/*
 * Verifies the SignatureValue of an XML-DSig signature against its SignedInfo and the signer
 * certificate. Check canonicalizes SignedInfo through signedInfoCanonicalizer in the context of
 * the signed document and wraps the signature bytes in a stream. It then maps SignatureMethod to
 * crypt parameters and lets a raw sign-crypt service verify. It is the counterpart of
 * SignedInfoSignatureValueCalculator, which signs the output of the same canonicalizer, so both
 * sides must canonicalize with the same document for the bytes to agree. The content digest is
 * checked separately, by ContentHashChecker.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Checking
{
    using System;
    using System.IO;
    using System.Security.Cryptography.Xml;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.Cryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Exceptions;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Common;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data;
    using SignatureException = TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Exceptions.SignatureException;

    public class SignedInfoChecker : ISignedInfoSignatureChecker
    {
        public SignedInfoChecker([NotNull] ISignedInfoCanonicalizer signedInfoCanonicalizer,
                                 [NotNull] ICryptParametersConverter cryptParametersConverter,
                                 [NotNull] ICryptographyServiceFactory cryptographyServiceFactory)
        {
            this.signedInfoCanonicalizer = signedInfoCanonicalizer ?? throw new ArgumentNullException(nameof(signedInfoCanonicalizer));
            this.cryptParametersConverter = cryptParametersConverter ?? throw new ArgumentNullException(nameof(cryptParametersConverter));
            this.cryptographyServiceFactory = cryptographyServiceFactory ?? throw new ArgumentNullException(nameof(cryptographyServiceFactory));
        }

        /// <summary>
        /// contentWithSignature serves here only as namespace context for canonicalizing
        /// SignedInfo. A SignedInfo without CanonicalizationMethod fails inside the canonicalizer
        /// with ArgumentException, before any verification.
        /// </summary>
        public void Check(IDataWithSize contentWithSignature, SignedInfo signedInfo, byte[] signatureValue, Certificate signerCertificate)
        {
            if(contentWithSignature == null)
                throw new ArgumentNullException(nameof(contentWithSignature));
            if(signedInfo == null)
                throw new ArgumentNullException(nameof(signedInfo));
            if(signatureValue == null)
                throw new ArgumentNullException(nameof(signatureValue));
            if(signerCertificate == null)
                throw new ArgumentNullException(nameof(signerCertificate));
            // Both streams are in using blocks, so they are disposed even when parameter lookup or
            // verification throws.
            using(var inputStream = signedInfoCanonicalizer.Canonicalize(contentWithSignature, signedInfo).GetStream())
            using(var signatureStream = new MemoryStream(signatureValue))
            {
                // The algorithm comes from the SignatureMethod written in SignedInfo. Signing
                // instead derives it from the certificate through ICryptParametersProvider.
                var cryptParameters = cryptParametersConverter.GetForSignatureMethodAlgorithm(signedInfo.SignatureMethod);
                // A false result is turned into a SignatureException, so callers see a failed
                // verification only as an exception.
                if(!cryptographyServiceFactory.CreateCryptoApiRawSignCryptFor(cryptParameters).VerifyRawSignature(inputStream, signatureStream, signerCertificate))
                    throw new SignatureException("Ошибка проверки подписи. Элемент SignedInfo не соответствует подписи, указанной в элементе SignatureValue");
            }
        }

        private readonly ISignedInfoCanonicalizer signedInfoCanonicalizer;
        private readonly ICryptParametersConverter cryptParametersConverter;
        private readonly ICryptographyServiceFactory cryptographyServiceFactory;
    }
}
