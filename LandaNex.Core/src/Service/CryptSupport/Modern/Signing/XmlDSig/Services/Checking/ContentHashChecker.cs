/*
 * Verifies that signed content still matches the digest recorded in an XML-DSig reference. Check
 * takes the reference from signatureTool and reads its transform algorithms in chain order. It
 * turns the reference's DigestMethod into crypt parameters and asks contentHashCalculator for a
 * fresh hash, which it compares with DigestValue. SignedInfoBuilder fills DigestValue through the
 * same calculator and the same transform names, so changing the calculator or the transform order
 * affects both creation and checking.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Checking
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography.Xml;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Exceptions;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Common;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Tools;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data;

    public class ContentHashChecker : IContentHashChecker
    {
        public ContentHashChecker([NotNull] ISignatureTool signatureTool,
                                  [NotNull] ICryptParametersConverter cryptParametersConverter,
                                  [NotNull] IContentHashCalculator contentHashCalculator)
        {
            this.signatureTool = signatureTool ?? throw new ArgumentNullException(nameof(signatureTool));
            this.cryptParametersConverter = cryptParametersConverter ?? throw new ArgumentNullException(nameof(cryptParametersConverter));
            this.contentHashCalculator = contentHashCalculator ?? throw new ArgumentNullException(nameof(contentHashCalculator));
        }

        public void Check(IDataWithSize contentWithSignature, SignedXml signedXml)
        {
            if(contentWithSignature == null)
                throw new ArgumentNullException(nameof(contentWithSignature));
            if(signedXml == null)
                throw new ArgumentNullException(nameof(signedXml));
            var reference = signatureTool.GetSingleReferenceFrom(signedXml);
            // Materialized because Calculate takes string[]. The names keep TransformChain order,
            // and the calculator applies them in that order.
            var contentTransformNames = EnumerateTransformNames(reference).ToArray();
            var cryptParameters = cryptParametersConverter.GetForDigestMethodAlgorithm(reference.DigestMethod);
            // SequenceEqual compares byte by byte, so a hash of a different length also counts as
            // a mismatch. Any mismatch is raised as a SignatureException, never returned as a
            // result.
            if(!contentHashCalculator.Calculate(contentWithSignature, contentTransformNames, cryptParameters).SequenceEqual(reference.DigestValue))
                throw new SignatureException("Ошибка проверки подписи. Контрольная хэш-сумма подписанного документа не соответствует контрольной хэш-сумме, указанной в его подписи (элементе DigestValue)");
        }

        /// <summary>
        /// Yields each transform's Algorithm lazily. An empty chain gives no names, and the content
        /// is then hashed untransformed.
        /// </summary>
        private IEnumerable<string> EnumerateTransformNames(Reference reference)
        {
            foreach(Transform transform in reference.TransformChain)
                yield return transform.Algorithm;
        }

        private readonly ISignatureTool signatureTool;
        private readonly ICryptParametersConverter cryptParametersConverter;
        private readonly IContentHashCalculator contentHashCalculator;
    }
}
