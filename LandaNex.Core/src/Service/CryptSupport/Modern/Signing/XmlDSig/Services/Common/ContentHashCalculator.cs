/*
 * Computes the digest of content after running it through a named chain of transforms, with crypt
 * parameters choosing the hash. Calculate first folds the content through the transforms, then
 * hashes the resulting stream with a raw sign-crypt service from cryptographyServiceFactory.
 * SignedInfoBuilder uses it to fill DigestValue, and ContentHashChecker uses it to recompute that
 * value.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Common
{
    using System;
    using System.Linq;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.Cryptography.CryptoApi;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data;

    public class ContentHashCalculator : IContentHashCalculator
    {
        public ContentHashCalculator([NotNull] ITransformFacadeFactory transformFacadeFactory, [NotNull] ICryptographyServiceFactory cryptographyServiceFactory)
        {
            this.transformFacadeFactory = transformFacadeFactory ?? throw new ArgumentNullException(nameof(transformFacadeFactory));
            this.cryptographyServiceFactory = cryptographyServiceFactory ?? throw new ArgumentNullException(nameof(cryptographyServiceFactory));
        }

        public byte[] Calculate(IDataWithSize content, string[] contentTransformNames, CryptParameters cryptParameters)
        {
            if(content == null)
                throw new ArgumentNullException(nameof(content));
            if(contentTransformNames == null)
                throw new ArgumentNullException(nameof(contentTransformNames));
            if(cryptParameters == null)
                throw new ArgumentNullException(nameof(cryptParameters));
            // Transforms run before hashing, so the digest covers the transformed bytes, not the
            // raw input.
            var canonicalContent = Canonicalize(content, contentTransformNames);
            var rawSignCrypt = cryptographyServiceFactory.CreateCryptoApiRawSignCryptFor(cryptParameters);
            // The stream is disposed after hashing, even if CalculateHash throws.
            using(var inputStream = canonicalContent.GetStream())
            {
                return rawSignCrypt.CalculateHash(inputStream);
            }
        }

        private IDataWithSize Canonicalize(IDataWithSize content, string[] contentTransformNames)
        {
            // Left fold in array order, with each transform receiving the previous output. For
            // names [a, b] the result is b(a(content)), and an empty array returns content itself.
            // A new facade is created for every name on each call.
            return contentTransformNames.Aggregate(content, (current, transformName) => transformFacadeFactory.Create(transformName).Transform(current));
        }

        private readonly ITransformFacadeFactory transformFacadeFactory;
        private readonly ICryptographyServiceFactory cryptographyServiceFactory;
    }
}
