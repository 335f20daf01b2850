/*
 * Creates the SignedInfo part of an XML-DSig signature for given content. Build derives crypt
 * parameters from the signer certificate and sets the canonicalization and signature methods. It
 * adds one Reference whose transforms, digest method and digest value all come from the same
 * transform names and parameters. The digest comes from contentHashCalculator, the same service
 * ContentHashChecker uses to recompute it, so creation and checking agree as long as both see the
 * same transform list.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Signing
{
    using System;
    using System.Security.Cryptography.Xml;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.Cryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Common;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data;

    public class SignedInfoBuilder : ISignedInfoBuilder
    {
        public SignedInfoBuilder([NotNull] ICryptParametersProvider cryptParametersProvider,
                                 [NotNull] ITransformFacadeFactory transformFacadeFactory,
                                 [NotNull] ICryptParametersConverter cryptParametersConverter,
                                 [NotNull] IContentHashCalculator contentHashCalculator)
        {
            this.cryptParametersProvider = cryptParametersProvider ?? throw new ArgumentNullException(nameof(cryptParametersProvider));
            this.transformFacadeFactory = transformFacadeFactory ?? throw new ArgumentNullException(nameof(transformFacadeFactory));
            this.cryptParametersConverter = cryptParametersConverter ?? throw new ArgumentNullException(nameof(cryptParametersConverter));
            this.contentHashCalculator = contentHashCalculator ?? throw new ArgumentNullException(nameof(contentHashCalculator));
        }

        public SignedInfo Build(IDataWithSize contentToSign, string signedInfoTransformName, string[] contentToSignTransformNames, Certificate signerCertificate)
        {
            if(contentToSign == null)
                throw new ArgumentNullException(nameof(contentToSign));
            if(signedInfoTransformName == null)
                throw new ArgumentNullException(nameof(signedInfoTransformName));
            if(contentToSignTransformNames == null)
                throw new ArgumentNullException(nameof(contentToSignTransformNames));
            if(signerCertificate == null)
                throw new ArgumentNullException(nameof(signerCertificate));
            // Parameters come from the certificate, so the signature and digest algorithms follow
            // the signer's key. SignedInfoSignatureValueCalculator asks the same provider when it
            // signs.
            var cryptParameters = cryptParametersProvider.GetFor(signerCertificate);
            // The given SignedInfo transform name is stored as CanonicalizationMethod, which
            // SignedInfoCanonicalizer later resolves through ITransformFacadeFactory.
            var result = new SignedInfo
                {
                    CanonicalizationMethod = signedInfoTransformName,
                    SignatureMethod = cryptParametersConverter.GetSignatureMethodAlgorithm(cryptParameters),
                };
            // In XML-DSig an empty URI refers to the whole document that holds the signature, so
            // the digest covers the content document.
            var reference = new Reference(string.Empty);
            // Transforms are appended in array order. ContentHashCalculator applies them in the
            // same order, and ContentHashChecker later reads them back from TransformChain.
            // Changing the order here without the hash call would make verification fail.
            foreach(var contentTransformName in contentToSignTransformNames)
                transformFacadeFactory.Create(contentTransformName).AppendTo(reference);
            reference.DigestMethod = cryptParametersConverter.GetDigestMethodAlgorithm(cryptParameters);
            // The hash is taken over the transformed content. For example, names [a, b] yield the
            // digest of b(a(content)).
            reference.DigestValue = contentHashCalculator.Calculate(contentToSign, contentToSignTransformNames, cryptParameters);
            result.AddReference(reference);
            return result;
        }

        private readonly ICryptParametersProvider cryptParametersProvider;
        private readonly ITransformFacadeFactory transformFacadeFactory;
        private readonly ICryptParametersConverter cryptParametersConverter;
        private readonly IContentHashCalculator contentHashCalculator;
    }
}
