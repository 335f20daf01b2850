/*
 * Computes the raw SignatureValue bytes for a SignedInfo. Calculate canonicalizes SignedInfo
 * through signedInfoCanonicalizer, with the content document supplying namespace context. It then
 * signs the canonical bytes with a raw sign-crypt service chosen from the signer certificate's
 * crypt parameters. SignedInfoChecker verifies the result by canonicalizing through the same
 * canonicalizer and the same document.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Signing
{
    using System;
    using System.IO;
    using System.Security.Cryptography.Xml;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.Cryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Common;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data;

    public class SignedInfoSignatureValueCalculator : ISignedInfoSignatureValueCalculator
    {
        public SignedInfoSignatureValueCalculator([NotNull] ISignedInfoCanonicalizer signedInfoCanonicalizer,
                                                  [NotNull] ICryptParametersProvider cryptParametersProvider,
                                                  [NotNull] ICryptographyServiceFactory cryptographyServiceFactory)
        {
            this.signedInfoCanonicalizer = signedInfoCanonicalizer ?? throw new ArgumentNullException(nameof(signedInfoCanonicalizer));
            this.cryptParametersProvider = cryptParametersProvider ?? throw new ArgumentNullException(nameof(cryptParametersProvider));
            this.cryptographyServiceFactory = cryptographyServiceFactory ?? throw new ArgumentNullException(nameof(cryptographyServiceFactory));
        }

        public byte[] Calculate(IDataWithSize contentToSign, SignedInfo signedInfo, Certificate signerCertificate)
        {
            if(contentToSign == null)
                throw new ArgumentNullException(nameof(contentToSign));
            if(signedInfo == null)
                throw new ArgumentNullException(nameof(signedInfo));
            if(signerCertificate == null)
                throw new ArgumentNullException(nameof(signerCertificate));
            // Throws ArgumentException if SignedInfo has no CanonicalizationMethod, before any
            // signing happens.
            var canonicalSignedInfo = signedInfoCanonicalizer.Canonicalize(contentToSign, signedInfo);
            return GetRawSignature(canonicalSignedInfo, signerCertificate);
        }

        /// <summary>
        /// Signs into an in-memory stream and returns its bytes. Both streams are disposed on exit,
        /// including when RawSign throws.
        /// </summary>
        private byte[] GetRawSignature(IDataWithSize canonicalSignedInfo, Certificate signerCertificate)
        {
            using(var inputStream = canonicalSignedInfo.GetStream())
            using(var resultStream = new MemoryStream())
            {
                // Parameters come from the certificate, as in SignedInfoBuilder, and not from
                // signedInfo.SignatureMethod. The checking side reads SignatureMethod instead.
                var cryptParameters = cryptParametersProvider.GetFor(signerCertificate);
                cryptographyServiceFactory.CreateCryptoApiRawSignCryptFor(cryptParameters).RawSign(inputStream, resultStream, signerCertificate);
                // ToArray copies the whole buffer regardless of stream position, so no rewind is
                // needed after writing.
                return resultStream.ToArray();
            }
        }

        private readonly ISignedInfoCanonicalizer signedInfoCanonicalizer;
        private readonly ICryptParametersProvider cryptParametersProvider;
        private readonly ICryptographyServiceFactory cryptographyServiceFactory;
    }
}
