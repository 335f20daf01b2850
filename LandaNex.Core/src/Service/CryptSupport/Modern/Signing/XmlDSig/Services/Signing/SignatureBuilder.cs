/*
 * Assembles a complete XML-DSig Signature for content and a signer certificate. Build first has
 * signedInfoBuilder create SignedInfo, which carries the content digest. It then has
 * signatureValueCalculator sign that SignedInfo and finally wraps both with a KeyInfo holding the
 * signer certificate. The order is fixed: the signature value is computed over SignedInfo, so
 * SignedInfo must be complete before signing.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Signing
{
    using System;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Cryptography.Xml;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.Cryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data;

    public class SignatureBuilder : ISignatureBuilder
    {
        public SignatureBuilder([NotNull] ISignedInfoBuilder signedInfoBuilder,
                                [NotNull] ISignedInfoSignatureValueCalculator signatureValueCalculator)
        {
            this.signedInfoBuilder = signedInfoBuilder ?? throw new ArgumentNullException(nameof(signedInfoBuilder));
            this.signatureValueCalculator = signatureValueCalculator ?? throw new ArgumentNullException(nameof(signatureValueCalculator));
        }

        public Signature Build(IDataWithSize contentToSign, string signedInfoTransformName, string[] contentToSignTransformNames, Certificate signerCertificate)
        {
            if(contentToSign == null)
                throw new ArgumentNullException(nameof(contentToSign));
            // Only null is rejected here. An empty or blank name passes, and
            // SignedInfoCanonicalizer later rejects it with ArgumentException while the signature
            // value is calculated.
            if(signedInfoTransformName == null)
                throw new ArgumentNullException(nameof(signedInfoTransformName));
            // An empty array is allowed; the content is then hashed without transforms and the
            // reference carries none.
            if(contentToSignTransformNames == null)
                throw new ArgumentNullException(nameof(contentToSignTransformNames));
            if(signerCertificate == null)
                throw new ArgumentNullException(nameof(signerCertificate));
            var signedInfo = signedInfoBuilder.Build(contentToSign, signedInfoTransformName, contentToSignTransformNames, signerCertificate);
            // contentToSign is passed again because canonicalizing SignedInfo takes namespace
            // declarations from the content document's root.
            var signatureValue = signatureValueCalculator.Calculate(contentToSign, signedInfo, signerCertificate);
            return CreateSignature(signedInfo, signatureValue, signerCertificate);
        }

        private Signature CreateSignature(SignedInfo signedInfo, byte[] signatureValue, Certificate signerCertificate)
        {
            return new Signature
                {
                    SignedInfo = signedInfo,
                    SignatureValue = signatureValue,
                    KeyInfo = CreateKeyInfo(signerCertificate),
                };
        }

        /// <summary>
        /// The certificate goes into a single X509Data clause, rebuilt from its serialized bytes,
        /// so the signer certificate is carried inside the Signature element.
        /// </summary>
        private KeyInfo CreateKeyInfo(Certificate certificate)
        {
            var result = new KeyInfo();
            var x509Data = new KeyInfoX509Data();
            x509Data.AddCertificate(new X509Certificate2(certificate.Serialize()));
            result.AddClause(x509Data);
            return result;
        }

        private readonly ISignedInfoBuilder signedInfoBuilder;
        private readonly ISignedInfoSignatureValueCalculator signatureValueCalculator;
    }
}
